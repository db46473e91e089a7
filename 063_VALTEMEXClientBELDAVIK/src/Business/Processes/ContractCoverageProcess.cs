/*
 * Handles contract coverage downloads, deletions and lookups by delegating each one to
 * IContractCoverageService inside a session that the injected session process opens and closes.
 * Each method opens the session within a try, creates a new proxy, makes one service call through
 * Call, and closes the session in finally, whether the call succeeds or throws. Download tuples
 * and codes pass to the service unchanged. Only GetAllContractCoverages translates its results
 * into business entities.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ContractCoverageProcess : IContractCoverageProcess
    {
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Every method calls CloseSession on this before it returns or throws, because the call
        /// sits in a finally block.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public ContractCoverageProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// The single-element tuple is forwarded as received, and the service's long result comes
        /// back unchanged.
        /// </summary>
        public long AddUpdateContractCoverageDownload(System.Tuple<string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<IContractCoverageService>().Call(
                        x => x.AddUpdateContractCoverageDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The three-string tuple is forwarded as one argument rather than being unpacked here.
        /// </summary>
        public long AddUpdateContractCoverageLocalizationDownload(System.Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<IContractCoverageService>().Call(
                        x => x.AddUpdateContractCoverageLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// This call is made with the open and close session calls that the other methods use.
        /// </summary>
        public void DeleteContractCoverage(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IContractCoverageService>().Call(x => x.DeleteContractCoverage(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteContractCoverageLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                // Both the code and the language code are passed, unlike DeleteContractCoverage,
                // which takes the code alone.
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IContractCoverageService>().Call(
                    x => x.DeleteContractCoverageLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IContractCoverage> GetAllContractCoverages(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Each returned data entity is translated, and ToList builds the list before the
                // finally block closes the session; the result is typed as IList.
                return
                    _proxyFactory.CreateProxy<IContractCoverageService>().Call(
                        x => x.GetAllContractCoverages(threeLetterLanguageCode)).Select(
                            x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
