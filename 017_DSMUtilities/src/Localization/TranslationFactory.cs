namespace DSMUtilities.Localization
{
    /// <summary>
    /// Handles creation of the TranslationSupport
    /// </summary>
    public class TranslationFactory
    {
        /// <summary>
        /// Static, so every construction replaces the one shared instance. Only the private
        /// constructor writes it.
        /// </summary>
        static ITranslationSupport _translationSupport;

        /// <summary>
        /// Constructor
        /// </summary>
        private TranslationFactory()
        {
            // Building TranslationSupport loads language files at once, so the first access to
            // Instance does file I/O.
            _translationSupport = new TranslationSupport();
        }

        /// <summary>
        /// Gets an ITranslationSupport instance based on current configuration settings
        /// </summary>
        public ITranslationSupport TranslationSupport { get { return _translationSupport; } }
        /// <summary>
        /// Returns a singleton instance
        /// </summary>
        public static TranslationFactory Instance { get; } = new TranslationFactory();
    }
}
