/*
 * Declares internal break-fix cause storage. Lookups by identifier, code or full list take a
 * three-letter language, and download members add, update and delete the base record and its
 * localization.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IBreakFixCauseService
    {
        IList<IBreakFixCause> GetAllBreakFixCauses(string threeLetterLanguageCode);

        IBreakFixCause GetBreakFixCause(Identifier<IBreakFixCause> id, string threeLetterLanguageCode);

        /// <summary>
        /// The base record is keyed by code alone, while its localization arrives as a three-string
        /// tuple.
        /// </summary>
        long AddUpdateBreakFixCauseDownload(string code);

        long AddUpdateBreakFixCauseLocalizationDownload(Tuple<string, string, string> download);

        IBreakFixCause GetBreakFixCauseByCode(string code, string threeLetterLanguageCode);

        void DeleteBreakFixCause(string code);

        void DeleteBreakFixCauseLocalization(string code, string threeLetterLanguageCode);
    }
}
