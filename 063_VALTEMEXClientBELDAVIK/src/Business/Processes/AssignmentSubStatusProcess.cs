/*
 * Lists every assignment sub-status by calling the data-layer IAssignmentSubStatusService through
 * a proxy inside an open session, translating each result to a business entity and closing the
 * session in a finally block even when the call fails.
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
    public class AssignmentSubStatusProcess : IAssignmentSubStatusProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public AssignmentSubStatusProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IAssignmentSubStatus> GetAllAssignmentSubStatuses()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList builds the translated list before the finally runs, so no item is
                // translated after the session is closed.
                return
                    _proxyFactory.CreateProxy<IAssignmentSubStatusService>().Call(
                        x => x.GetAllAssignmentSubStatuses()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
