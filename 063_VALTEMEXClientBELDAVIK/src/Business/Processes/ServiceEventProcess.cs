/*
 * Exposes the service-event remote service to the business layer as business entities. Most
 * methods follow one pattern: open a session through the injected session process, create a new
 * IServiceEventService proxy, convert business identifiers or entities into data-contract types,
 * make a single call, translate the reply with ToBusinessEntity, and close the session in a
 * finally block so it closes on success and on failure. Five operations (CancelServiceEvents,
 * ClearUnapprovedServiceEvents, GetChangedServiceEventsExist, BulkLoadServiceEventsFromFile and
 * AddUpdateServiceEventDownload) call the proxy without opening or closing a session. The proxy
 * factory and session process, set once in the constructor, are the only state shared between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Contracts;


namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ServiceEventProcess : IServiceEventProcess
    {
        /// <summary>
        /// Both dependencies are injected and never reassigned; a new proxy is created from
        /// _proxyFactory inside each method rather than kept in a field.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ServiceEventProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Builds a new business entity locally; no session is opened and no service call is made.
        /// </summary>
        public IServiceEvent InitializeServiceEvent()
        {
            return new Entities.ServiceEvent();
        }


        public IList<IServiceEvent> GetServerUnApprovedServiceEventsByDevice(Identifier<IDevice> deviceId)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<IServiceEventService>();

                // ToList runs inside the try, so every ToBusinessEntity translation happens before
                // the finally closes the session; returning the lazy Select directly would
                // translate only after CloseSession had run.
                return ds.Call(x => x.GetServerUnApprovedServiceEventsByDevice(deviceId.ToType<Data.Contracts.Entities.IDevice>())).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IServiceEvent> GetServiceEventByCustomerLocationNumberAndSerialNumber(String customerLocationNumber, String serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                var ds = _proxyFactory.CreateProxy<IServiceEventService>();
                return ds.Call(x => x.GetServiceEventByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceEvent GetServiceEventBySequenceNumber(int sequenceNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                var ds = _proxyFactory.CreateProxy<IServiceEventService>();
                // A single entity comes back, so ToBusinessEntity is applied once to the reply
                // instead of to each element as in the list lookups.
                return ds.Call(x => x.GetServiceEventBySequenceNumber(sequenceNumber)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IServiceEvent GetServiceEvent(Identifier<IServiceEvent> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                var ds = _proxyFactory.CreateProxy<IServiceEventService>();
                // The business identifier is retyped to the data-contract IServiceEvent identifier
                // before it is sent.
                return ds.Call(x => x.GetServiceEvent(id.ToType<Data.Contracts.Entities.IServiceEvent>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// Same open, call, translate, close flow as the unapproved lookup by the same two string
        /// keys, calling the approved-events operation instead.
        /// </summary>
        public IList<IServiceEvent> GetServerApprovedServiceEventsByCustomerLocationNumbererialNumber(String customerLocationNumber, String serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<IServiceEventService>();
                return ds.Call(x => x.GetServerApprovedServiceEventsByCustomerLocationNumbererialNumber(customerLocationNumber, serialNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IServiceEvent> GetServerUnApprovedServiceEventsByCustomerLocationNumberAndSerialNumber(String customerLocationNumber, String serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                var ds = _proxyFactory.CreateProxy<IServiceEventService>();
                return ds.Call(x => x.GetServerUnApprovedServiceEventsByCustomerLocationNumberAndSerialNumber(customerLocationNumber, serialNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        public IEnumerable<IServiceEvent> GetServiceEventsForDocumentType(string documentType, long deviceId)
        {
            try
            {
                _sessionProcess.OpenSession();
                var ds = _proxyFactory.CreateProxy<IServiceEventService>();
                // The declared return type is IEnumerable, yet the result is still materialized
                // with ToList so translation completes before the session closes; deviceId goes
                // over as a raw long, not an Identifier.
                return ds.Call(x => x.GetServiceEventsForDocumentType(documentType, deviceId)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        public IServiceEvent SaveServiceEvent(IServiceEvent serviceEvent, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<IServiceEventService>();
            
                // loadAll is passed unchanged to ToDataEntity; the caller receives the entity
                // translated from the service's reply rather than the instance it passed in.
                return ds.Call(x => x.SaveServiceEvent(serviceEvent.ToDataEntity(loadAll))).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        public void CancelServiceEvents(string customerLocationNumber, string serialNumber, String @file)
        {
            var ds = _proxyFactory.CreateProxy<IServiceEventService>();
            ds.Call(x => x.CancelServiceEvents(customerLocationNumber, serialNumber, @file));
        }

        public void ClearUnapprovedServiceEvents(string customerLocationNumber, string serialNumber)
        {
            var ds = _proxyFactory.CreateProxy<IServiceEventService>();
            ds.Call(x => x.ClearUnapprovedServiceEvents(customerLocationNumber, serialNumber));

        }

        public void UpdateServiceEventDevice(long oldDeviceId, long deviceId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns the service's flag unchanged, with no session opened around the call.
        /// </summary>
        public bool GetChangedServiceEventsExist()
        {
            var ds = _proxyFactory.CreateProxy<IServiceEventService>();
            return ds.Call(x => x.GetChangedServiceEventsExist());
        }

        /// <summary>
        /// The path string is passed to the service as given; nothing here reads or checks the
        /// file.
        /// </summary>
        public void BulkLoadServiceEventsFromFile(string path)
        {
            var ds = _proxyFactory.CreateProxy<IServiceEventService>();
            ds.Call(x => x.BulkLoadServiceEventsFromFile(path));

        }

        public IServiceEvent AddUpdateServiceEvent(IServiceEvent serviceEvent, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<IServiceEventService>();

                return ds.Call(x => x.AddUpdateServiceEvent(serviceEvent.ToDataEntity(loadAll))).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Sends the contract object without any translation and returns the long the service
        /// reports, again outside any session.
        /// </summary>
        public long AddUpdateServiceEventDownload(ServiceEventDownloadContract contract)
        {
            var ds = _proxyFactory.CreateProxy<IServiceEventService>();
            return ds.Call(x => x.AddUpdateServiceEventDownload(contract));
        }


        public IList<IServiceEvent> GetChangedServiceEvents()
        {
            try
            {
                _sessionProcess.OpenSession();

                var ds = _proxyFactory.CreateProxy<IServiceEventService>();
                // Same materialize-before-close pattern as the other list lookups; an empty reply
                // yields an empty list.
                return ds.Call(x => x.GetChangedServiceEvents()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
