/*
 * Operations on contract coverages: list them for a language, add or update from download tuples,
 * and delete coverages and their localizations by code.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IContractCoverageProcess
    {
        #region ContractCoverage...

        IList<IContractCoverage> GetAllContractCoverages(string threeLetterLanguageCode);

        /// <summary>
        /// Tuple&lt;string&gt; wraps a single string; this interface offers no lookup by id or
        /// code.
        /// </summary>
        long AddUpdateContractCoverageDownload(Tuple<string> download);

        long AddUpdateContractCoverageLocalizationDownload(Tuple<string, string, string> download);

        void DeleteContractCoverage(string code);

        void DeleteContractCoverageLocalization(string code, string threeLetterLanguageCode);

        #endregion ContractCoverage...
    }
}
