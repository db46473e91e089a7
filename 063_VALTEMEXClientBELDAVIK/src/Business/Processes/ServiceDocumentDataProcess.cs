/*
 * Uses the same session-bracketed proxy pattern for service document data, which is saved, looked
 * up and deleted by a pair of type system name and key. Each remote method opens a session inside
 * try, calls IServiceDocumentDataService through a fresh proxy and closes the session in finally.
 * Business entities go out through ToDataEntity and come back through ToBusinessEntity.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ServiceDocumentDataProcess : IServiceDocumentDataProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ServiceDocumentDataProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Builds an empty business entity locally. No session is opened and no remote call is
        /// made, so callers can fill it in before passing it to AddUpdateServiceDocumentData.
        /// </summary>
        public IServiceDocumentData InitializeServiceDocumentData()
        {
            return new ServiceDocumentData();
        }

        public void AddUpdateServiceDocumentData(IServiceDocumentData data)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The entity is converted to its data-contract form inside the lambda handed to
                // Call, so a translation failure surfaces from within that call, and CloseSession
                // still runs.
                _proxyFactory
                    .CreateProxy<IServiceDocumentDataService>()
                    .Call(x => x.AddUpdateServiceDocumentData(data.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceDocumentData GetServiceDocumentDataByKey(string typeSystemName, string key)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory
                    .CreateProxy<IServiceDocumentDataService>()
                    .Call(x => x.GetServiceDocumentDataByKey(typeSystemName, key))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteServiceDocumentDataByKey(string typeSystemName, string key)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory
                    .CreateProxy<IServiceDocumentDataService>()
                    .Call(x => x.DeleteServiceDocumentDataByKey(typeSystemName, key));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
