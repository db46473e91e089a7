namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Contracts;

    /// <summary>
    /// The dimensioner type localization service interface.
    /// </summary>
    public interface IDimensionerTypeLocalizationService
    {
        /// <summary>
        /// Gets all the dimensioner type localizations.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter iso language code.</param>
        /// <param name="twoLetterDefaultLanguageCode">The two letter iso language code.</param>
        /// <returns>▲ The dimensioner type localizations.</returns>
        IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);
    }
}
