/*
 * Declares state and province lookups by identifier, code, country, or code plus country. It also
 * has download and sync members that add, update or delete records and their localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface IStateProvinceProcess
    {
        IStateProvince GetById(Identifier<IStateProvince> id);

        /// <summary>
        /// threeLetterLanguageCode defaults to null here and in the three lookups below, so callers
        /// may omit it entirely.
        /// </summary>
        IEnumerable<IStateProvince> GetAll(string threeLetterLanguageCode = null);

        IStateProvince GetByCode(string code, string threeLetterLanguageCode = null);

        IEnumerable<IStateProvince> GetAllByCountry(string countryCode, string threeLetterLanguageCode = null);

        IStateProvince GetByCodeAndCountry(string code, string countryCode, string threeLetterLanguageCode = null);

        /// <summary>
        /// The base download is a three-string tuple, while localizations arrive as separate code,
        /// country, description and language parameters.
        /// </summary>
        long AddUpdateStateProvinceDownload(Tuple<string, string, string> download);

        long AddUpdateLocalizationFromSync(string code, string countryCode, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Both deletes take a country code as well as the code, so the code alone is not the key
        /// here.
        /// </summary>
        void DeleteFromSync(string code, string countryCode);

        void DeleteLocalizationFromSync(string code, string countryCode, string threeLetterLanguageCode);
    }
}
