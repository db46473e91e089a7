/*
 * Uploads locally changed service events to the service event service in negotiated batches.
 * GetDataToSend reads the changed events and turns each one into a service contract. Each contract
 * gets its service tasks, loaded through a task proxy, and the configured user name as technician
 * id. CallWebService wraps each batch in a compressed message before sending it.
 */
using DSMSync.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System.Collections.Generic;
using System.Linq;
using DSMSync.Processes.Data.Translations;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMSync.Processes.Data
{
    public class ServiceEventUploadProcess : NegotiableDataUploadProcess<IServiceEventService, List<ServiceEvent>, ServiceEvent>
    {
        public ServiceEventUploadProcess(int startBatchSize, int maxNegotiationAttempts)
            : base(startBatchSize, maxNegotiationAttempts,
            DSMApplication.Service.Utilities.ServiceLifeStyle.Reuse)
        { }

        public override ProcessTypes ProcessType => ProcessTypes.ServiceEventUpload;

        /// <summary>
        /// Device download is the only process listed as a prerequisite for this upload.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                {
                    ProcessTypes.DeviceDownload,
                   
                };
            }
        }

        protected override SyncProcess SyncProcessType => SyncProcess.ServiceEvent;

        protected override bool VerifyCountOnStart => true;

        protected override void CallWebService(IServiceEventService service, IEnumerable<ServiceEvent> batchToSend)
        {
            // The batch goes in a compressed envelope, and the compressed endpoint is called
            // rather than sending a plain list.
            var compressedRequest = new CompressedMessage<IEnumerable<ServiceEvent>>(batchToSend);
            service.SendCompressedServiceEvents(compressedRequest);
        }

        protected override List<ServiceEvent> GetDataToSend()
        {
            var taskProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceTaskProcess>();
            var serviceEvents = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceEventProcess>().Call(p => p.GetChangedServiceEvents());
            // Select is lazy, so the task lookups run while the list below is filled. One task
            // proxy is shared by all events.
            var serviceEventsContract = serviceEvents.Select(x => ConvertToContract(x, taskProxy));

            return new List<ServiceEvent>(serviceEventsContract);
        }

        protected override void MarkSentItemsAsProcessed()
        {
        }

        /// <summary>
        /// Makes one task lookup call for each event, keyed by the event's EntityId, and replaces
        /// the contract's task list with the translated tasks.
        /// </summary>
        private ServiceEvent ConvertToContract(IServiceEvent serviceEvent, VALTEMEX.Service.Proxy.IProxy<IServiceTaskProcess> taskProxy)
        {
            var serviceEventContract = ServiceEventTranslations.ToServiceEntity(serviceEvent);
            var tasks = taskProxy.Call(x => x.GetServiceTasksByServiceEvent(serviceEvent.EntityId));
            serviceEventContract.ServiceTasks = new List<ServiceTask>(tasks.Select(task => ServiceEventTranslations.ToServiceEventServiceEntity(task)));
            // The technician id is always overwritten with the configured user name, whatever
            // value the translation gave it.
            serviceEventContract.TechnicianId = DSMUtilities.Utilities.ConfigurationData.UserName;
            return serviceEventContract;
        }
    }
}
