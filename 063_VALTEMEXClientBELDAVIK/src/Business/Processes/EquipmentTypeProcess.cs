/*
 * Exposes read and download-upsert operations for equipment types by forwarding each one to a new
 * IEquipmentTypeService proxy inside an open session. Every method opens the session in the try
 * block and closes it in finally, so CloseSession runs even if OpenSession or the remote call
 * throws. Returned data-contract entities are translated to business entities before the session
 * is closed.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class EquipmentTypeProcess : IEquipmentTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public EquipmentTypeProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IEquipmentType> GetAllEquipmentTypes()
        {
            try
            {
                _sessionProcess.OpenSession();

                // The list is materialised with ToList inside the try block, so translation
                // finishes while the session is still open.
                return _proxyFactory.CreateProxy<IEquipmentTypeService>().Call(
                    x => x.GetAllEquipmentTypes()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEquipmentType GetEquipmentType(Identifier<IEquipmentType> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IEquipmentTypeService>().Call(
                    x => x.GetEquipmentType(id.ToType<Data.Contracts.Entities.IEquipmentType>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateEquipmentTypeDownload(string name)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Passes only the name and returns the long the service reports, with no
                // translation in either direction.
                return _proxyFactory.CreateProxy<IEquipmentTypeService>().Call(
                    x => x.AddUpdateEquipmentTypeDownload(name));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
