using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// class that is used to communicate with the reporting service
    /// </summary>
    public class ReportingProcess : IReportingProcess
    {
        /// <summary>
        /// Calls pass the contract types straight through to the service without translation.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="proxyFactory">proxy factory</param>
        /// <param name="sessionProcess">session process property</param>
        public ReportingProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;

            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// saves new report elements
        /// </summary>
        /// <param name="reportElements">list of report elements to save</param>
        public void SaveReportElements(IEnumerable<ReportElementContract> reportElements)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The sequence is passed to the proxy call while the session is open; a lazy
                // sequence supplied by the caller is enumerated only when the call consumes it.
                _proxyFactory.CreateProxy<IReportingService>().Call(x => x.SaveReportElements(reportElements));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// get all changed report elements
        /// </summary>
        /// <returns>list of report elements (report element contract)</returns>
        public IEnumerable<ReportElementContract> GetChangedReportElements()
        {
            try
            {
                _sessionProcess.OpenSession();

                // The service result is returned as is; nothing here forces enumeration before the
                // session closes.
                return _proxyFactory.CreateProxy<IReportingService>()
                                    .Call(x => x.GetChangedReportElements());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// clears the sync flags of the report elements
        /// </summary>
        public void ClearSyncFlags()
        {
            try
            {
                _sessionProcess.OpenSession();

                // Meant to follow a successful push of the changed elements; clearing earlier
                // would drop those changes from the next GetChangedReportElements result.
                _proxyFactory.CreateProxy<IReportingService>().Call(x => x.ClearSyncFlags());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
