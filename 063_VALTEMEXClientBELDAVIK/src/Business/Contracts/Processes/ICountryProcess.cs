using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for country processes
    /// </summary>
    public interface ICountryProcess
    {
        /// <summary>
        /// Gets a country by its id. The id is the local database key, not the country code used by
        /// the sync methods.
        /// </summary>
        ICountry GetById(Identifier<ICountry> id);

        /// <summary>
        /// Gets all the countries.
        /// </summary>
        /// <returns>A list of all countries</returns>
        IEnumerable<ICountry> GetAll(string threeLetterLanguageCode = null);

        /// <summary>
        /// Gets a country that has a certain code
        /// </summary>
        ICountry GetByCode(string code, string threeLetterLanguageCode = null);

        /// <summary>
        /// Adds or Updates a country.
        /// </summary>
        long AddUpdateCountryDownload(Tuple<string, string> download);

        /// <summary>
        /// Adds or Updates a country localization.
        /// </summary>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);
        /// <summary>
        /// Removes a country by code when the server deletes it during sync.
        /// </summary>
        void DeleteFromSync(string code);
        /// <summary>
        /// Removes one language's localization of a country, leaving the country and its other
        /// localizations.
        /// </summary>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
