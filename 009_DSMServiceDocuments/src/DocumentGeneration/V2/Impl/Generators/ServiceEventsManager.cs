/*
 * Records a document-created service event against each device of a created document. The event
 * type is looked up by the title "Report Performed: " plus the document title. When that type
 * exists, one event per device is initialized, filled and saved through remote process proxies.
 * When it is missing, only an error is logged.
 */
using System;
using Castle.Core.Logging;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DSMUtilities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
    public class ServiceEventsManager : IServiceEventsManager
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <summary>
        /// Method to Create event in DSMService's 'ServiceEvents' 
        /// </summary>
        public void CreateDocumentCreatedServiceEvent(DocumentCreatedServiceEventData eventData)
        {
            if (eventData == null)
            {
                throw new ArgumentNullException("eventData");
            }

            // Validation runs before any proxy is created, so invalid data makes no remote calls.
            eventData.Validate();


            var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IEventTypeProcess>();

            string eventTitle = ("Report Performed: " + eventData.ServiceDocumentTitle);
            var docCreatedEvent = proxy.Call(x => x.GetEventTypeByName(eventTitle));
            if (docCreatedEvent != null)
            {
                // Each device gets its own proxy and its own event, and an empty device list saves
                // nothing.
                foreach (IDevice device in eventData.Devices)
                {
                    var serviceEventProcess =
                        DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceEventProcess>();

                    var serviceEvent = serviceEventProcess.Call(x => x.InitializeServiceEvent());

                    serviceEvent.Device = device;
                    serviceEvent.TechnicianId = Utilities.GetDsmUserName();
                    serviceEvent.DocumentLocation = "DocRepository";
                    serviceEvent.File = eventData.DocumentId;
                    // The timestamp is local time, not UTC.
                    serviceEvent.TimeStamp = DateTime.Now;
                    serviceEvent.EventType = docCreatedEvent;

                    serviceEventProcess.Call(x => x.SaveServiceEvent(serviceEvent, false));
                }
            }
            else
            {
                Logger.Error("EventType: " + eventTitle + " does not exist ");
            }

        }

    }
}
