using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service that reads StateProvince information.
    /// </summary>
    internal interface IStateProvinceService
    {
        /// <summary>
        /// Gets a StateProvince by Id.
        /// </summary>
        /// <param name="id">The StateProvince Id.</param>
        /// <returns>Returns a matching StateProvince.</returns>
        IStateProvince GetById(Identifier<IStateProvince> id);

        /// <summary>
        /// Gets all StateProvince from storage.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter language code for localization (optional, defaults to 'en' = English).</param>
        /// <returns>Returns all StateProvince from storage.</returns>
        IEnumerable<IStateProvince> GetAll(string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets a StateProvince by Code.
        /// </summary>
        /// <param name="code">The StateProvince Code.</param>
        /// <param name="threeLetterLanguageCode">The three letter language code for localization (optional, defaults to 'en' = English).</param>
        /// <returns>Returns a matching StateProvince.</returns>
        IStateProvince GetByCode(string code, string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets all StateProvinces of a Country from storage.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <param name="threeLetterLanguageCode">The three letter language code for localization (optional, defaults to 'en' = English).</param>
        /// <returns>Returns the StateProvinces of a country.</returns>
        IEnumerable<IStateProvince> GetAllByCountry(string countryCode, string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets a StateProvince by Code.
        /// </summary>
        /// <param name="code">The StateProvince Code.</param>
        /// <param name="countryCode">The country code.</param>
        /// <param name="threeLetterLanguageCode">The three letter language code for localization (optional, defaults to 'en' = English).</param>
        /// <returns>Returns a matching StateProvince.</returns>
        IStateProvince GetByCodeAndCountry(string code, string countryCode, string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets all StateProvince localizations.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter language code for localization (optional, defaults to 'en' = English).</param>
        /// <param name="id">The localization Id, if any.</param>
        /// <returns>Returns a StateProvince localizations matching a specific language 3 letter code.</returns>
        IEnumerable<IStateProvinceLocalization> GetAllLocalizations(string threeLetterLanguageCode, long? id = null);

        /// <summary>
        /// Adds Or Updates a StateProvince from downloads.
        /// </summary>
        /// <param name="download">The StateProvince.</param>
        /// <returns>Returns 1 on success.</returns>
        long AddUpdateStateProvinceDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Adds or updates a localization for the state/province given the parameters provided.
        /// </summary>
        /// <param name="code">The StateProvince Identifier.</param>
        /// <param name="countryCode">The country Identifier.</param>
        /// <param name="description">The StateProvince to localize to.</param>
        /// <param name="threeLetterLanguageCode">The platform 3 letter language code to localize the StateProvince in.</param>
        /// <returns>The identifier of the localized StateProvince.</returns>
        long AddUpdateLocalizationFromSync(string code, string countryCode, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the state/province given the parameters provided.
        /// </summary>
        /// <param name="code">The StateProvince Identifier.</param>
        /// <param name="countryCode">The country Identifier.</param>
        void DeleteFromSync(string code, string countryCode);

        /// <summary>
        /// Deletes a localization of the StateProvince given the parameters provided.
        /// </summary>
        /// <param name="code">The StateProvince Identifier.</param>
        /// <param name="countryCode">The country Identifier.</param>
        /// <param name="threeLetterLanguageCode">The Language.</param>
        void DeleteLocalizationFromSync(string code, string countryCode, string threeLetterLanguageCode);
    }
}
