/*
 * Declares one lookup that returns type localization contracts for a requested language, with a
 * default language also passed in.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Contracts;

    /// <summary>
    /// Interface for DimensionerType localization processes
    /// </summary>
    public interface IDimensionerTypeLocalizationProcess
    {
        /// <summary>
        /// The two codes use different formats: the requested language takes a three-letter code,
        /// while the default language takes a two-letter code.
        /// </summary>
        IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);
    }
}
