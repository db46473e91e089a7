/*
 * Checks the translations read from the ENU-Translations.dat that TestEnvironment writes.
 */
using DSMUtilities.Localization;
using Xunit;

namespace DsmUtilities.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void DatFile_TranslatesItsKeys_AndAnUnknownKeyFallsBackToTheMissingText()
        {
            TestEnvironment.Ensure();
            var translations = TranslationFactory.Instance.TranslationSupport;

            Assert.Equal("ENU", translations.CurrentLanguage.Code);
            Assert.Equal("Loading...", translations.GetText("COMMON_LOADING"));
            // The file's line "PATCH_FORMULA = a=b " yields "a=b". The key ends at the first '=',
            // and the spaces around key and value are dropped.
            Assert.Equal("a=b", translations.GetText("PATCH_FORMULA"));
            Assert.Equal("Missing Translation Key for: NO_SUCH_KEY", translations.GetText("NO_SUCH_KEY"));
        }
    }
}
