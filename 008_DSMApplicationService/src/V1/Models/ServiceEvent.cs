/*
 * Moves service events between this serializable model and the remote service-event process:
 * reading, saving, cancelling and clearing them by customer and serial number, or looking one up
 * by sequence number. Each read wraps its process call in OpenSession and CloseSession on an
 * IExtendedSessionProcess proxy and closes the session in a finally block. Reads build models
 * through the private constructor, which copies the entity's fields and then makes one more call
 * to fetch that event's tasks. Add runs inside a transaction, can cancel earlier events, skips
 * duplicates, and saves the event before giving its new id to each ServiceTask.Add.
 */
namespace DSMApplication.Service.V1.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
	using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
	using VALTEMEX.Core;
	using VALTEMEX.Service.Proxy;

	[DataContract]
    public class ServiceEvent
    {
        [DataMember]
        public string EventName { set; get; }
        [DataMember]
        public DateTime TimeStamp { set; get; }
        [DataMember]
        public string File { set; get; }
        [DataMember]
        public bool? Result { set; get; }
        [DataMember]
        public List<ServiceTask> ServiceTasks { set; get; }
        [DataMember]
        public string TechnicianId { set; get; }
        [DataMember]
        public int SequenceNumber { set; get; }
        [DataMember]
        public string SerialNumber { set; get; }
        [DataMember]
        public string CustomerId { set; get; }
        [DataMember]
        public string DocumentLocation { get; set; }

        /// <summary>
        /// Only these three strings start empty; the other strings stay null and TimeStamp stays
        /// DateTime.MinValue, which Add replaces with the current time.
        /// </summary>
        public ServiceEvent()
        {
            EventName = "";
            TechnicianId = "";
            CustomerId = "";
        }

        /// <summary>
        /// A null entity leaves every property at its default, including null strings. CustomerId
        /// and SerialNumber are never set here, even for a real entity.
        /// </summary>
        private ServiceEvent(IServiceEvent serviceEvent)
        {
            if (serviceEvent == null)
            {
                return;
            }

            EventName = serviceEvent.EventType.Name;
            TimeStamp = serviceEvent.TimeStamp;
            File = serviceEvent.File;
            Result = serviceEvent.Result;
            DocumentLocation = serviceEvent.DocumentLocation;
            SequenceNumber = serviceEvent.SequenceNumber;
            TechnicianId = serviceEvent.TechnicianId;

            // One extra process call per constructed event, so a list of N events costs N task
            // lookups on top of the event query.
            var tasks = Proxy.Current.Factory.CreateProxy<IServiceTaskProcess>().Call(x => x.GetServiceTasksByServiceEvent(serviceEvent.EntityId));
            ServiceTasks = tasks.Select(x => new ServiceTask(x)).ToList();
        }

        /// <summary>
        /// Returns all events for the customer and serial number; an empty result gives an empty
        /// list.
        /// </summary>
        public static List<ServiceEvent> Get(string customerId, string serialNumber)
        {
            var proxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                proxy.Call(x => x.OpenSession());
                return Proxy.Current.Factory.CreateProxy<IServiceEventProcess>()
                            .Call(x => x.GetServiceEventByCustomerLocationNumberAndSerialNumber(customerId, serialNumber))
                            .Select(x => new ServiceEvent(x)).ToList();
            }
            finally
            {
                // In finally so the session closes even when the query or a constructor's task
                // lookup throws.
                proxy.Call(x => x.CloseSession());
            }
        }

        public static ServiceEvent Get(int sequenceNumber)
        {
            ServiceEvent serviceEvent = null;
            var proxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                proxy.Call(x => x.OpenSession());
                var se = Proxy.Current.Factory.CreateProxy<IServiceEventProcess>().Call(x => x.GetServiceEventBySequenceNumber(sequenceNumber));

                // No match returns null rather than throwing.
                if (se != null)
                {
                    serviceEvent = new ServiceEvent(se);
                }
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }

            return serviceEvent;
        }

        public static List<ServiceEvent> GetServerApprovedEvents(string customerId, string serialNumber)
        {
            var proxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                proxy.Call(x => x.OpenSession());
                // Same shape as the unfiltered Get, but the process returns only the
                // server-approved events.
                return Proxy.Current.Factory.CreateProxy<IServiceEventProcess>()
                            .Call(x => x.GetServerApprovedServiceEventsByCustomerLocationNumbererialNumber(customerId, serialNumber))
                            .Select(x => new ServiceEvent(x)).ToList();
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }
        }

        public static List<ServiceEvent> GetServerUnApprovedEvents(string customerId, string serialNumber)
        {
            var proxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                proxy.Call(x => x.OpenSession());
                // Same shape again, returning the server-unapproved events.
                return Proxy.Current.Factory.CreateProxy<IServiceEventProcess>()
                            .Call(x => x.GetServerUnApprovedServiceEventsByCustomerLocationNumberAndSerialNumber(customerId, serialNumber))
                            .Select(x => new ServiceEvent(x)).ToList();
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }
        }

        /// <summary>
        /// Returns true only when the event itself was saved. False covers a duplicate, an unknown
        /// device and an unknown event type; in each of these cases the transaction still commits.
        /// Any exception rolls it back and is rethrown.
        /// </summary>
        internal static bool Add(string customerId, string serialNumber, ServiceEvent serviceEvent, bool updateDevice)
        {
            bool result = false;
            var proxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();

            try
            {
                proxy.Call(x => x.BeginTransaction());

                // Cancellation runs before the duplicate check, so a "Cancel Event" triggers
                // CancelServiceEvents with its File even when the event is then not saved.
                if (serviceEvent.EventName == "Cancel Event")
                {
                    CancelServiceEvents(customerId, serialNumber, serviceEvent);
                }

                var save = true;

                // The check uses the incoming TimeStamp before it is defaulted below. Example: a
                // stored event with TimeStamp 10:00 and SequenceNumber 7 matching the incoming one
                // gives save false and a false result. With updateDevice true the check is skipped
                // and the event is always attempted.
                if (!updateDevice)
                {
                    //Read the session data; only a new service event is saved
					save = !Get(customerId, serialNumber).Where(x => x.TimeStamp == serviceEvent.TimeStamp && x.SequenceNumber == serviceEvent.SequenceNumber).Any();
                }

                if (save)
                {
                    var deviceP = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
                    var device = deviceP.Call(x => x.GetDeviceByCustomerAndSerialNumber(customerId, serialNumber));
                    // A missing device or event type leaves result false and raises no error.
                    if (device != null)
                    {
                        var eventType = Proxy.Current.Factory.CreateProxy<IEventTypeProcess>().Call(x => x.GetEventTypeByName(serviceEvent.EventName));
                        if (eventType != null)
                        {
                            // DateTime.MinValue marks an unset time, as left by the public
                            // constructor. For example, an event posted without a time is stored
                            // with DateTime.Now.
                            if (serviceEvent.TimeStamp == DateTime.MinValue)
                            {
                                serviceEvent.TimeStamp = DateTime.Now;
                            }

                            var serviceEventP = Proxy.Current.Factory.CreateProxy<IServiceEventProcess>();
                            var serviceEventForSave = serviceEventP.Call(x => x.InitializeServiceEvent());
                            serviceEventForSave.Device = device;
                            serviceEventForSave.EventType = eventType;
                            serviceEventForSave.TimeStamp = serviceEvent.TimeStamp;
                            serviceEventForSave.File = serviceEvent.File;
                            serviceEventForSave.Result = serviceEvent.Result;
                            serviceEventForSave.DocumentLocation = serviceEvent.DocumentLocation;
                            serviceEventForSave.TechnicianId = serviceEvent.TechnicianId;
                            serviceEventForSave.SequenceNumber = serviceEvent.SequenceNumber;

                            // Reassigned so that the returned entity's EntityId, which the task
                            // loop needs, is the saved one.
                            serviceEventForSave = serviceEventP.Call(x => x.SaveServiceEvent(serviceEventForSave, true));
                            result = true;

                            if (serviceEvent.ServiceTasks != null)
                            {
                                // Each task is saved in its own Add call after the event, using
                                // the saved event's id narrowed to int.
                                foreach (var serviceTask in serviceEvent.ServiceTasks)
                                {
									serviceTask.Add((int)serviceEventForSave.EntityId.Id);
								}
                            }
                        }
                    }
                }

                proxy.Call(x => x.Commit());
            }
            catch
            {
                // Rollback comes before the rethrow, so a failed task save also undoes the event
                // saved before it.
                proxy.Call(x => x.Rollback());
                throw;
            }

            return result;
        }

        private static void CancelServiceEvents(string customerId, string serialNumber, ServiceEvent serviceEvent)
        {
            var proxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                proxy.Call(x => x.OpenSession());
                // Matches events by customer, serial number and the cancel event's File, not by
                // sequence number.
                Proxy.Current.Factory.CreateProxy<IServiceEventProcess>().Call(x => x.CancelServiceEvents(customerId, serialNumber, serviceEvent.File));
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }
        }

        public static void ClearUnapprovedServiceEvents(string customerId, string serialNumber)
        {
            var proxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                proxy.Call(x => x.OpenSession());
                // No result is returned, so the caller cannot tell how many events were cleared.
                Proxy.Current.Factory.CreateProxy<IServiceEventProcess>().Call(x => x.ClearUnapprovedServiceEvents(customerId, serialNumber));
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }
        }

        /// <summary>
        /// Returns 0 when no event has that sequence number; otherwise the entity id narrowed to
        /// int.
        /// </summary>
        internal static int GetServiceEventId(int sequenceNumber)
        {
            var result = 0;
            var proxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                proxy.Call(x => x.OpenSession());
                var serviceEvent = Proxy.Current.Factory.CreateProxy<IServiceEventProcess>().Call(x => x.GetServiceEventBySequenceNumber(sequenceNumber));

                if(serviceEvent != null)
                {
                    result = (int)serviceEvent.EntityId.Id;
                }
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }

            return result;
        }
    }
}
