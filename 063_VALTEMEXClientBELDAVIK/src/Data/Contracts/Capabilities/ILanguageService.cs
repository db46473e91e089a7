/*
 * Declares language reads by identifier or by two- or three-letter code, plus an upsert and a
 * delete keyed by two-letter code.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ILanguageService
    {
        IList<ILanguage> GetAllLanguages();

        ILanguage GetLanguage(Identifier<ILanguage> id);

        /// <summary>
        /// The interface does not name the three tuple strings, so callers must pass them in the
        /// order the implementing class reads them.
        /// </summary>
        long AddUpdateLanguageDownload(Tuple<string, string, string> download);

        ILanguage GetLanguageByTwoLetterLanguageCode(string TwoLetterLanguageCode);

        ILanguage GetLanguageByThreeLetterLanguageCode(string threeLetterLanguageCode);

        void DeleteLanguage(string TwoLetterLanguageCode);
    }
}
