using System;
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service object to work with StateProvince entity
    /// </summary>
    public interface IStateProvinceService
    {
        /// <summary>
        /// Gets the state province by ID
        /// </summary>
        IStateProvince GetById(Identifier<IStateProvince> id);

        /// <summary>
        /// Gets the all state provinces.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        IEnumerable<IStateProvince> GetAll(string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets the state province by code
        /// </summary>
        IStateProvince GetByCode(string code, string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets the state province by country.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        IEnumerable<IStateProvince> GetAllByCountry(string countryCode, string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets the state province by code and country
        /// </summary>
        IStateProvince GetByCodeAndCountry(string code, string countryCode, string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets the state province localizations by language code and the optional state province id
        /// </summary>
        IEnumerable<IStateProvinceLocalization> GetAllLocalizations(string threeLetterLanguageCode, long? id = null);

        /// <summary>
        /// Adds the state province download.
        /// </summary>
        /// <param name="download">The download.</param>
        long AddUpdateStateProvinceDownload(Tuple<string /*code*/, string /*countrycode*/, string /*description*/> download);

        /// <summary>
        /// Adds the localization from sync.
        /// </summary>
        long AddUpdateLocalizationFromSync(string code, string countryCode, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the state province from sync.
        /// </summary>
        void DeleteFromSync(string code, string countryCode);

        /// <summary>
        /// Deletes the localization from sync.
        /// </summary>
        void DeleteLocalizationFromSync(string code, string countryCode, string threeLetterLanguageCode);
    }
}
