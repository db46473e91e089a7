/*
 * Bindable front end to the static ITranslationSupport taken from TranslationFactory, using
 * indexer bindings as in the usage note above. The static constructor swallows any exception,
 * which leaves TranslationSupport null. When the language changes, it raises "Item[]" on the
 * instance stored in Application.Current.Resources under the key "TranslationDictionary", so every
 * indexer binding re-reads its text. It then re-raises the static LanguageUpdated event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System;
using DSMUtilities.Localization;

/* Use
 * <FrameworkElement.Resources>
 *     <SD:TranslationDictionary x:Key="TranslationDictionary" />
 * </FrameworkElement.Resources>
 * [...]
 * <Window Title="{Binding Path=Item[CustomerOverview.Title], Source={StaticResource TranslationDictionary}, UpdateSourceTrigger=Explicit}" />
 */
namespace BELDAVIK.WPF.Core.Common
{
    public class TranslationDictionary : INotifyPropertyChanged
    {
        public static readonly ITranslationSupport TranslationSupport;

        static TranslationDictionary()
        {
            try
            {
                TranslationSupport = TranslationFactory.Instance.TranslationSupport;
                TranslationSupport.LanguageUpdated += TranslationSupport_LanguageUpdated;
            }
            catch
            {

            }
        }

        /// <summary>
        /// This expects a TranslationDictionary registered in the application's resources under
        /// exactly that key. Instances held only in element resources are not notified this way.
        /// </summary>
        static void TranslationSupport_LanguageUpdated(object sender, EventArgs e)
        {
            ((TranslationDictionary)Application.Current.Resources["TranslationDictionary"]).OnPropertyChanged("Item[]");
            if (LanguageUpdated != null)
                LanguageUpdated(sender, e);
        }

        /// <summary>
        /// Each read goes straight to TranslationSupport.GetText. Nothing is cached, so a refresh
        /// just re-reads.
        /// </summary>
        public string this[string key]
        {
            get { return TranslationSupport.GetText(key); }
        }

        public static string GetText(string key)
        {
            return TranslationSupport.GetText(key);
        }

        /// <summary>
        /// The event is static, so code without a TranslationDictionary instance can still react to
        /// language changes.
        /// </summary>
        public static event DSMUtilities.Localization.TranslationSupport.LanguageUpdatedEventHandler LanguageUpdated;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
