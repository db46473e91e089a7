/*
 * Reads and saves service document types through a remote service. Each method opens a session on
 * the shared session process and asks the proxy factory for an IServiceDocumentTypeService proxy.
 * It then makes one call and converts between data-contract and business entities with the
 * Translations extensions. A finally block closes the session even when the call or the conversion
 * throws. No proxy or result is kept between calls, so the only state held is the two injected
 * objects.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class ServiceDocumentTypeProcess : IServiceDocumentTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        public ServiceDocumentTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        /// <summary>
        /// Builds an empty business entity locally without opening a session or contacting the
        /// service, so a caller can fill it in and then pass it to AddUpdateServiceDocumentType.
        /// </summary>
        public IServiceDocumentType InitializeServiceDocumentType()
        {
            return new ServiceDocumentType();
        }
        public IServiceDocumentType GetServiceDocumentTypeById(Identifier<IServiceDocumentType> typeId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The identifier is converted to the data-contract type before the call, and
                // ToBusinessEntity runs before the method returns, so translation happens while
                // the session is still open.
                return _proxyFactory
                    .CreateProxy<IServiceDocumentTypeService>()
                    .Call(x => x.GetServiceDocumentTypeById(typeId.ToType<Data.Contracts.Entities.IServiceDocumentType>()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceDocumentType GetServiceDocumentTypeByDisplayName(string name)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentTypeService>()
                    .Call(x => x.GetServiceDocumentTypeByDisplayName(name))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceDocumentType GetServiceDocumentTypeBySystemName(string name)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory
                    .CreateProxy<IServiceDocumentTypeService>()
                    .Call(x => x.GetServiceDocumentTypeBySystemName(name))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public IList<IServiceDocumentType> GetAllServiceDocumentTypes()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList forces the deferred Select to run inside the try; returning the bare
                // query would translate entries only after CloseSession had already run in the
                // finally block.
                return _proxyFactory
                    .CreateProxy<IServiceDocumentTypeService>()
                    .Call(x => x.GetAllServiceDocumentTypes())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public long AddUpdateServiceDocumentType(IServiceDocumentType serviceDocumentType)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The business entity is translated with ToDataEntity before it is sent, and the
                // long the service returns is passed back unchanged.
                return _proxyFactory
                    .CreateProxy<IServiceDocumentTypeService>()
                    .Call(x => x.AddUpdateServiceDocumentType(serviceDocumentType.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
