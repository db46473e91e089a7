/*
 * Contract coverages are read per language and written from downloads. An entry is deleted by
 * code, and a localization by code plus language.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IContractCoverageService
    {
        IList<IContractCoverage> GetAllContractCoverages(string threeLetterLanguageCode);

        long AddUpdateContractCoverageDownload(Tuple<string> download);

        /// <summary>
        /// The three unnamed tuple items are all strings, so which holds code, description or
        /// language is fixed only by their position.
        /// </summary>
        long AddUpdateContractCoverageLocalizationDownload(Tuple<string, string, string> download);

        void DeleteContractCoverage(string code);

        void DeleteContractCoverageLocalization(string code, string threeLetterLanguageCode);
    }
}
