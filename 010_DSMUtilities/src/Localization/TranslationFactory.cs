/*
 * Holds one shared ITranslationSupport, created by the private constructor when the static
 * Instance is first initialized, and hands it out through the TranslationSupport property.
 */
namespace DSMUtilities.Localization
{
    public class TranslationFactory
    {
        private static ITranslationSupport _translationSupport;

        private TranslationFactory()
        {
            _translationSupport = new TranslationSupport();
        }

        public static TranslationFactory Instance { get; } = new TranslationFactory();

        public ITranslationSupport TranslationSupport => _translationSupport;
    }
}
