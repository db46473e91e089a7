/*
 * Declares internal break-fix repair storage. Lookups by identifier, code or full list take a
 * three-letter language, and download members add, update and delete the base record and its
 * localization.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IBreakFixRepairService
    {
        IList<IBreakFixRepair> GetAllBreakFixRepairs(string threeLetterLanguageCode);

        IBreakFixRepair GetBreakFixRepair(Identifier<IBreakFixRepair> id, string threeLetterLanguageCode);

        /// <summary>
        /// The base record is keyed by code alone, while its localization arrives as a three-string
        /// tuple.
        /// </summary>
        long AddUpdateBreakFixRepairDownload(string code);

        long AddUpdateBreakFixRepairLocalizationDownload(Tuple<string, string, string> download);

        IBreakFixRepair GetBreakFixRepairByCode(string code, string threeLetterLanguageCode);

        void DeleteBreakFixRepair(string code);

        void DeleteBreakFixRepairLocalization(string code, string threeLetterLanguageCode);
    }
}
