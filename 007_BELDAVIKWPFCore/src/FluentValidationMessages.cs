/*
 * Exposes validation message texts as static properties, one per kind of FluentValidation check,
 * such as email, length, range, equality and regex checks. Each getter asks
 * TranslationDictionary.GetText for the text on every read, so nothing is cached, and a change in
 * the dictionary's content shows up the next time a property is read. The lower-case property
 * names follow the form of FluentValidation's own message keys, which lets the class serve as a
 * resource type for those messages.
 */
namespace BELDAVIK.WPF.Core
{
    /// <summary>
    /// No instances are needed; all members are static and read-only.
    /// </summary>
    public class FluentValidationMessages
    {
        public static string email_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string equal_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string exact_length_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string exclusivebetween_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string greaterthan_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string greaterthanorequal_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string inclusivebetween_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string length_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string lessthan_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string lessthanorequal_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string notempty_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string notequal_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string notnull_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string predicate_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
        public static string regex_error { get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText(""); } }
    
    }
}
