/*
 * Countries are read by typed identifier, by code or as a list, and their localizations are listed
 * per language. Country downloads and localization syncs are separate write paths, each with a
 * matching delete.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ICountryService
    {
        ICountry GetById(Identifier<ICountry> id);

        /// <summary>
        /// An omitted language code arrives as null; the signature leaves what null selects to the
        /// implementation.
        /// </summary>
        IEnumerable<ICountry> GetAll(string threeLetterLanguageCode = null);

        ICountry GetByCode(string code, string threeLetterLanguageCode = null);

        IEnumerable<ICountryLocalization> GetAllLocalizations(string threeLetterLanguageCode, long? id = null);

        /// <summary>
        /// Takes a two-string tuple, whereas localization sync takes code, description and language
        /// as separate parameters.
        /// </summary>
        long AddUpdateCountryDownload(Tuple<string, string> download);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
