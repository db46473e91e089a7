/*
 * Returns TypeLocalizationContract translations for a three-letter language code plus a two-letter
 * default code.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IDimensionerTypeLocalizationService
    {
        /// <summary>
        /// Both codes are strings, so swapping them compiles.
        /// </summary>
        IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);
    }
}
