/*
 * Exposes assignment status lookups, a download upsert and a delete to the business layer by
 * forwarding each call to a proxy of the data-layer IAssignmentStatusService. Every method follows
 * the same shape: open a session on the injected session process, create a proxy, make one service
 * call, translate any data-contract result with ToBusinessEntity, and close the session in a
 * finally block. Each call opens and closes its own session.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class AssignmentStatusProcess : IAssignmentStatusProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public AssignmentStatusProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IAssignmentStatus> GetAllAssignmentStatuss()
        {
            try
            {
                // OpenSession sits inside the try, so the CloseSession in the finally still runs
                // if opening the session throws.
                _sessionProcess.OpenSession();
   
                // ToList forces the Select to run here, inside the try, so every item is
                // translated while the session is still open; returning the lazy sequence instead
                // would defer translation until after CloseSession.
                return _proxyFactory.CreateProxy<Data.Contracts.Capabilities.IAssignmentStatusService>().Call(x => x.GetAllAssignmentStatuss()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IAssignmentStatus GetAssignmentStatus(Identifier<IAssignmentStatus> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The business identifier is converted with ToType to the data-contract
                // IAssignmentStatus before the service receives it, and the single result is
                // translated back with ToBusinessEntity.
                return _proxyFactory.CreateProxy<Data.Contracts.Capabilities.IAssignmentStatusService>().Call(x => x.GetAssignmentStatus(id.ToType<Data.Contracts.Entities.IAssignmentStatus>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateAssignmentStatusDownload(System.Tuple<string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The tuple goes to the service as received, and the long the service returns is
                // handed back unchanged.
                return _proxyFactory.CreateProxy<Data.Contracts.Capabilities.IAssignmentStatusService>().Call(x => x.AddUpdateAssignmentStatusDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }    
        }

        public IAssignmentStatus GetAssignmentStatusByCode(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<Data.Contracts.Capabilities.IAssignmentStatusService>().Call(x => x.GetAssignmentStatusByCode(code)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteAssignmentStatus(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Nothing is returned; if the call throws, the exception leaves this method only
                // after the finally has closed the session.
                _proxyFactory.CreateProxy<Data.Contracts.Capabilities.IAssignmentStatusService>().Call(x => x.DeleteAssignmentStatus(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
