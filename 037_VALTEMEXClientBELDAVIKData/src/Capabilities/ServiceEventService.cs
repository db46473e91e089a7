#region Namespace Imports

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// Represents a service for interacting with service event data.
    /// </summary>
    internal class ServiceEventService : IServiceEventService
    {
        #region Fields

        /// <summary>
        /// Represents a data access component.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ServiceEventService class.
        /// </summary>
        /// <param name="dac">Data access component.</param>
        public ServiceEventService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds/Updates a service event.
        /// </summary>
        /// <param name="serviceEvent">Service event to add/update.</param>
        /// <returns>Added/updated service event with generated id.</returns>
        public IServiceEvent AddUpdateServiceEvent(IServiceEvent serviceEvent)
        {
            using (var session = _dac.Open())
            {
                // Device, event type and timestamp together identify an event, so a download of an
                // event already stored locally updates that row instead of adding a duplicate.
                var evt = session.Query<ServiceEvent>()
                    .FirstOrDefault(se =>
                        se.Device.Id == serviceEvent.Device.Id &&
                        se.EventType.Id == serviceEvent.EventType.Id &&
                        se.TimeStamp == serviceEvent.TimeStamp);

                if (evt != null)
                {
                    // Copying the stored id onto the incoming event makes the following Save act
                    // as an update; when no match is found the id is left as passed in.
                    serviceEvent.EntityId.Id = evt.EntityId.Id;
                }

                // The cast assumes every IServiceEvent reaching this method is the ServiceEvent
                // entity; any other implementation throws InvalidCastException here.
                serviceEvent.EntityId.Id = ((ServiceEvent) serviceEvent).Save(session);
                return serviceEvent;
            }
        }

        /// <summary>
        /// Inserts, Updates a ServiceEventDownload and associated Service Tasks
        /// </summary>
        /// <param name="contract">Service Event Download Contract.</param>
        /// <returns>The unique identifier of the service event.</returns>
        public long AddUpdateServiceEventDownload(ServiceEventDownloadContract contract)
        {
            using (var session = _dac.Open())
            {
                var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>
                {
                    session.GetParameter("DeviceServerId", contract.DeviceServerId),
                    session.GetParameter("ServiceEventFile", contract.ServiceEventFile),
                    session.GetParameter("ServerId", contract.ServerId),
                    session.GetParameter("EventType", contract.EventType),
                    session.GetParameter("TimeStamp", contract.TimeStamp),
                    session.GetParameter("Result", contract.Result),
                    session.GetParameter("SequenceNumber", contract.SequenceNumber),
                    session.GetParameter("TechnicianId", contract.TechnicianId),
                    session.GetParameter("DocumentLocation", contract.DocumentLocation)
                };
                // The event is written first because its returned id is the foreign key that each
                // task below is linked to.
                var serviceEventId = session.ExecuteScalar<long>("AddUpdateServiceEventDownload", parameters, sp:true);

                //get the service tasks
                foreach (var task in contract.ServiceTasks)
                {
                    // Each task tuple is read by position: Item1 task type, Item2 timestamp, Item3
                    // time span, Item4 result.
                    var taskParams = new List<VALTEMEX.Data.Core.Interfaces.IParameter>
                    {
                        session.GetParameter("ServiceEventID", serviceEventId),
                        session.GetParameter("TaskType", task.Item1),
                        session.GetParameter("TimeStamp", task.Item2),
                        session.GetParameter("TimeSpan", task.Item3 == DateTime.MinValue? null : task.Item3, NHibernate.NHibernateUtil.DateTime),
                        session.GetParameter("Result", task.Item4)
                    };
                    // Tasks are sent one call at a time in the same session as the event; an empty
                    // task list leaves only the event written.
                    session.ExecuteNonQueryable("AddUpdateServiceTaskDownload", taskParams, sp: true);
                }
                return serviceEventId;
            }
        }

        /// <summary>
        /// Gets the service events of a device that the server hasn't approved.
        /// </summary>
        /// <param name="deviceId">Id of device for which to get service events</param>
        /// <returns>List of unapproved service events.</returns>
        public IList<IServiceEvent> GetServerUnApprovedServiceEventsByDevice(Core.Identifier<IDevice> deviceId)
        {
            using (var session = _dac.Open())
            {
                // A sequence number of 0 marks an event the server has not yet approved; approved
                // events carry the number the server assigned.
                return session.Query<ServiceEvent>()
                    .Join(session.Query<Device>(), se => se.Device.Id, d => d.Id, (se, d) => new {se, d})
                            .Where(h => (h.d.Id == deviceId.Id && h.se.SequenceNumber == 0))
                            .Select(h => h.se)
                    .ToList<ServiceEvent, IServiceEvent>();
            }
        }
        
        /// <summary>
        /// Gets the service events that haven't been sent to the server.
        /// </summary>
        /// <returns>List of changed service events.</returns>
        public IList<IServiceEvent> GetChangedServiceEvents()
        {
            using (var session = _dac.Open())
            {
                // A null ServerId means the server has never acknowledged the event, so it still
                // has to be sent.
                return session.Query<ServiceEvent>().Where(se => se.ServerId == null)
                    .ToList<ServiceEvent, IServiceEvent>();
            }
        }

        /// <summary>
        /// Gets a service event by sequence number.
        /// </summary>
        /// <param name="sequenceNumber">Service event sequence number.</param>
        /// <returns>Service event with matching sequence number.</returns>
        public IServiceEvent GetServiceEventBySequenceNumber(int sequenceNumber)
        {
            using (var session = _dac.Open())
            {
                // If several events share a sequence number, which one is returned is not defined;
                // null is returned when none match.
                return session.Query<ServiceEvent>().Where(se => se.SequenceNumber == sequenceNumber)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets a service event by unique identifier.
        /// </summary>
        /// <param name="id">Unique identifier of a service event.</param>
        /// <returns>Service event with matching unique identifier.</returns>
        public IServiceEvent GetServiceEvent(Core.Identifier<IServiceEvent> id)
        {
            using (var session = _dac.Open())
            {
                return session.Read<ServiceEvent>(id.Id);
            }
        }

        /// <summary>
        /// Saves service event.
        /// </summary>
        /// <param name="serviceEvent">Service event to save.</param>
        /// <returns>Saved service event with unique identifier.</returns>
        public IServiceEvent SaveServiceEvent(IServiceEvent serviceEvent)
        {
            using (var session = _dac.Open())
            {
                // Unlike AddUpdateServiceEvent, this does no lookup by device, type and timestamp,
                // so saving an event whose id is unset can add a duplicate.
                serviceEvent.EntityId.Id = session.Save<ServiceEvent>((ServiceEvent) serviceEvent);
                return serviceEvent;
            }
        }

        /// <summary>
        /// Deletes service event together with its service tasks.
        /// </summary>
        /// <param name="serviceEvent">Service event to delete.</param>
        public void DeleteServiceEvent(IServiceEvent serviceEvent)
        {
            using (var session = _dac.Open())
            {
                //we need to delete all the service task records first!
                session.Query<ServiceTask>()
                    .Where(d => d.Event.Id == serviceEvent.Id)
                    .ForEach(x => session.Delete<ServiceTask>(x));
                session.Delete<ServiceEvent>((ServiceEvent) serviceEvent);
            }
        }

        /// <summary>
        /// Cancels events through a stored procedure, keyed by customer location number, serial
        /// number and event file name.
        /// </summary>
        public void CancelServiceEvents(string customerLocationNumber, string serialNumber, string file)
        {
            using (var session = _dac.Open())
            {
                var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>
                                     {
                                         session.GetParameter("CustomerLocationNumber", customerLocationNumber),
                                         session.GetParameter("SerialNumber", serialNumber),
                                         session.GetParameter("ServiceEventFile", file)
                                     };
                session.ExecuteNonQueryable("ServiceEvent_Cancel", parameters, sp: true);
            }
        }

        /// <summary>
        /// Clears unapproved events through a stored procedure for the device identified by
        /// customer location number and serial number.
        /// </summary>
        public void ClearUnapprovedServiceEvents(string customerLocationNumber, string serialNumber)
        {
            using (var session = _dac.Open())
            {
                var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>
                                     {
                                         session.GetParameter("CustomerLocationNumber", customerLocationNumber),
                                         session.GetParameter("SerialNumber", serialNumber)
                                     };
                session.ExecuteNonQueryable("ServiceEvent_ClearUnapproved", parameters, sp:true);
            }
        }

        /// <summary>
        /// Determines if service events with some changes (no server id) exist
        /// </summary>
        /// <returns>Yes, if changed service events exist.</returns>
        public bool GetChangedServiceEventsExist()
        {
            using (var session = _dac.Open())
            {
                // Same test as GetChangedServiceEvents, but Any stops at the first match instead
                // of loading every event.
                return session.Query<ServiceEvent>().Any(se => se.ServerId == null);
            }
        }

        /// <summary>
        /// Bulk loads service events into dsm database from specified file.
        /// </summary>
        /// <param name="path">Path to file.</param>
        public void BulkLoadServiceEventsFromFile(string path)
        {
            using (var session = _dac.Open())
            {
                // The load script is built from the table name and file path; no parameters are
                // passed.
                session.Execute(Utility.GetBulkLoadScript(@"ServiceEvent", path), null);
            }
        }

        /// <summary>
        /// Gets the service events for a specific type of document.
        /// </summary>
        /// <param name="documentType">Document type of service event file name.</param>
        /// <param name="deviceId">Device id associated with the service event.</param>
        /// <returns>List of zero or more service events.</returns>
        public IEnumerable<IServiceEvent> GetServiceEventsForDocumentType(string documentType, long deviceId)
        {
            using (var session = _dac.Open())
            {
                // Matching is by file name suffix, so documentType should be the ending of the
                // name, such as its extension; an event with a null File does not match.
                return session.Query<ServiceEvent>().Where(se => se.File.EndsWith(documentType) && se.Device.Id == deviceId)
                    .ToList<ServiceEvent, IServiceEvent>();
            }
        }

        #endregion

        /// <summary>
        /// Gets the service events of the device identified by customer location number and serial
        /// number.
        /// </summary>
        public IList<IServiceEvent> GetServiceEventByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (var session = _dac.Open())
            {
                return session.Query<ServiceEvent>()
                    .Where(se => se.Device.Customer.LocationNumber == customerLocationNumber && se.Device.SerialNumber == serialNumber)
                    .ToList<ServiceEvent, IServiceEvent>();
            }
        }

        /// <summary>
        /// Gets the service events of that device that the server has approved (sequence number set).
        /// </summary>
        public IList<IServiceEvent> GetServerApprovedServiceEventsByCustomerLocationNumbererialNumber(string customerLocationNumber, string serialNumber)
        {
            using (var session = _dac.Open())
            {
                return session.Query<ServiceEvent>()
                    .Where(se => se.Device.Customer.LocationNumber == customerLocationNumber && se.Device.SerialNumber == serialNumber && se.SequenceNumber != 0)
                    .ToList<ServiceEvent, IServiceEvent>();
            }
        }

        /// <summary>
        /// Gets the service events of that device that the server hasn't approved (sequence number 0).
        /// </summary>
        public IList<IServiceEvent> GetServerUnApprovedServiceEventsByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (var session = _dac.Open())
            {
                return session.Query<ServiceEvent>()
                    .Where(se => se.Device.Customer.LocationNumber == customerLocationNumber && se.Device.SerialNumber == serialNumber && se.SequenceNumber == 0)
                    .ToList<ServiceEvent, IServiceEvent>();
            }
        }
    }
}
