/*
 * Wraps the remote equipment service for the business layer: each method asks the proxy factory
 * for a new IEquipmentService proxy, makes one call through it, and translates between
 * data-contract and business entities on the way in or out. Except for DeleteEquipmentByServerId,
 * every call sits between OpenSession in a try block and CloseSession in a finally block, so the
 * session is closed even when the call or the translation throws. The two injected collaborators
 * are the only state, and no method keeps anything between calls.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class EquipmentProcess : IEquipmentProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public EquipmentProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Creates an empty business entity locally, with no session and no service call.
        /// </summary>
        public IEquipment InitializeEquipment()
        {
            return new Entities.Equipment();
        }

        public IList<IEquipment> GetAllEquipments()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList forces the Select translation to run before the finally block closes the
                // session, instead of deferring it to whoever enumerates the result.
                return _proxyFactory.CreateProxy<IEquipmentService>().Call(
                    x => x.GetAllEquipments()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IEquipment> GetChangedEquipment()
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IEquipmentService>().Call(
                    x => x.GetChangedEquipment()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEquipment GetEquipment(Identifier<IEquipment> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business identifier is retyped to the data-contract entity type the service
                // signature expects, and the single result is translated back.
                return _proxyFactory.CreateProxy<IEquipmentService>().Call(
                        x => x.GetEquipment(id.ToType<Data.Contracts.Entities.IEquipment>()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateEquipmentDownload(EquipmentContract download)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IEquipmentService>().Call(
                    x => x.AddUpdateEquipmentDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEquipment AddUpdateEquipment(IEquipment equipment)
        {
            try
            {
                _sessionProcess.OpenSession();

                var proxy = _proxyFactory.CreateProxy<IEquipmentService>();

                // The service returns the stored id, which is written into the caller's own
                // object; the same instance is returned, so the caller's reference sees the new id
                // too.
                equipment.EntityId.Id = proxy.Call(x => x.AddUpdateEquipment(equipment.ToDataEntity()));

                return equipment;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteEquipmentByServerId(long serverId)
        {
            // Unlike the other methods here, this call is made without opening or closing a
            // session around it.
            _proxyFactory.CreateProxy<IEquipmentService>().Call(x => x.DeleteEquipmentByServerId(serverId));
        }

        public bool UpdateEquipmentIsFavorite(long equipmentId, bool isFavorite)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IEquipmentService>().Call(
                    x => x.UpdateEquipmentIsFavorite(equipmentId, isFavorite));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
