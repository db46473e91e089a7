/*
 * Declares internal break-fix component storage. Lookups by identifier, code or full list take a
 * three-letter language, and download members add, update and delete the base record and its
 * localization.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IBreakFixComponentService
    {
        IList<IBreakFixComponent> GetAllBreakFixComponents(string threeLetterLanguageCode);

        IBreakFixComponent GetBreakFixComponent(Identifier<IBreakFixComponent> id, string threeLetterLanguageCode);

        /// <summary>
        /// The base record is keyed by code alone, while its localization arrives as a three-string
        /// tuple.
        /// </summary>
        long AddUpdateBreakFixComponentDownload(string code);

        long AddUpdateBreakFixComponentLocalizationDownload(Tuple<string, string, string> download);

        IBreakFixComponent GetBreakFixComponentByCode(string code, string threeLetterLanguageCode);

        void DeleteBreakFixComponent(string code);

        void DeleteBreakFixComponentLocalization(string code, string threeLetterLanguageCode);
    }
}
