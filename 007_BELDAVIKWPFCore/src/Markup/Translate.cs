/*
 * Markup extension that looks a key up in a TranslationDictionary when the XAML is loaded and
 * returns the text with Postfix appended.
 */
using System;
using System.Windows.Markup;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.WPF.Core.Markup
{
    public class Translate : MarkupExtension
    {
        private readonly TranslationDictionary _translationDictionary = new TranslationDictionary();

        public Translate(string key)
        {
            TranslateKey = key;
        }
        [ConstructorArgument("key")]
        public string TranslateKey { get; set; }

        public string Postfix { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(TranslateKey)) return null;
            try
            {
                return _translationDictionary[TranslateKey] + Postfix;
            }
            catch
            {
                return TranslateKey;
            }
        }
    }
}
