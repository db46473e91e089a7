using Microsoft.Practices.ServiceLocation;
using DSMApplication.Service.Utilities;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Process that Downloads all Service Hierarchy data in charge of the user from the server.
    /// </summary>
    public class ServiceHierarchyDownloadProcess : NegotiableDataDownloadProcess<IServiceHierarchyService, CompressedMessage<IEnumerable<ServiceHierarchy>>>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="startBatchSize">Initial batch size</param>
        /// <param name="maxNegotiationAttempts">Maximum number of "negotiation steps" before App Server sends an error message due to very poor network conditions.</param>
        /// <param name="saveItemInLocalDbTransactionSize">How many times should the App Server save locally a batch of received items in a single transaction.</param>
        public ServiceHierarchyDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, ServiceLifeStyle.Reuse)
        {
        }

        /// <summary>
        /// Process Type.
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceHierarchyDownload; }
        }

        /// <summary>
        /// Indicate whether we should collect Max(Sequence Number) as it comes from each Territory (true) or the lowest Max(Sequence Number) among all Territories (false) .
        /// </summary>
        protected override bool CollectSequenceNumberForMultipleTerritories
        {
            // With false, the download works from a single sequence number instead of one per
            // territory.
            get { return false; }
        }

        /// <summary>
        /// Manage Update Database Flag.
        /// If true, the process is responsible for updateing the flag 'Update database pending' (for main screen button colors).  Make sure the flag is set if new items are received.
        /// If false, a different process is responsible for managing the flag.
        /// </summary>
        protected override bool ManageUpdatedDatabaseFlag
        {
            get { return true; }
        }

        /// <summary>
        /// Process Type that must have run before this one.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.AssignmentDownload }; }
        }

        /// <summary>
        /// Sync Process Type to be used in building logs for Synchronization.
        /// </summary>
        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.ServiceHierarchy; }
        }

        /// <summary>
        /// Whether should calk server to verify if this process has something to download.  
        /// This is for processes that do not have a collect data to download message.
        /// </summary> 
        protected override bool VerifyCountOnStart
        {
            get { return true; }
        }

        /// <summary>
        /// Call WCF Endpoint
        /// </summary>
        /// <param name="service">Service Proxy to call Server</param>
        /// <param name="sequenceNumbers">List of all territories and their respective sequence number</param>
        /// <param name="batchSizeToDownload">How many items to download for each territory</param>
        /// <returns>Server Response</returns>
        protected override CompressedMessage<IEnumerable<ServiceHierarchy>> CallWebService(IServiceHierarchyService service,
                                                            IList<SequenceNumberData> sequenceNumbers,
                                                            int batchSizeToDownload)
        {
            // Only the first entry is used, which matches the single entry built in
            // ProcessReceivedData. An empty list makes FirstOrDefault return null and throw here.
            var sequenceNumber = sequenceNumbers.FirstOrDefault().SequenceNumber;
            return service.GetCompressedServiceHierarchyData(sequenceNumber, batchSizeToDownload);
        }

        /// <summary>
        /// Saves received information on local DB.
        /// </summary>
        /// <param name="serviceResponse">data received from the server</param>
        /// <param name="sequenceNumbers">{Territory ID, Max(SequenceNumber)} of currently received block/transactions.</param>
        /// <param name="progress">Control 'progress' value.</param>
        /// <param name="totalNumberOfItemsToDownload">How many items was to download.</param>
        /// <returns>Whether received list was empty or not.</returns>
        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ServiceHierarchy>> serviceResponse,
                                                        ref IList<SequenceNumberData> sequenceNumbers, 
                                                        ref int progress,
                                                        int totalNumberOfItemsToDownload)
        {
            // The response is decompressed once and listed, so the save and the Max below read the
            // same items.
            var responseList = serviceResponse.DecompressData().ToList();
            
            // Returning false on an empty batch tells the base class that nothing more came back.
            if (!responseList.Any()) return false;
            
            SaveServiceHierarchys(responseList, ref progress, totalNumberOfItemsToDownload);
            
            // The list is replaced by one entry holding the highest sequence number received,
            // which becomes the starting point of the next request.
            sequenceNumbers = new List<SequenceNumberData>
            {
                new SequenceNumberData { SequenceNumber = responseList.Max(x=> x.SequenceNumber) }
            };

            return true;
        }

        /// <summary>
        /// Saves the service hierarchies.
        /// </summary>
        /// <param name="serviceHierarchys">The service hierarchies.</param>
        private void SaveServiceHierarchys(IList<ServiceHierarchy> serviceHierarchys, ref int progress, int totalNumberOfItemsToDownload)
        {
            var localizationProcess = Proxy.Current.Factory.CreateProxy<IServiceHierarchyProcess>();

            var total = serviceHierarchys.Count;
            var transactionCount = 0;
            try
            {
                // Items are applied in ascending sequence order, so the tracking value recorded
                // after each item only moves forward, and a deletion is never replayed after a
                // newer update.
                foreach (var serviceHierarchy in serviceHierarchys.OrderBy(x => x.SequenceNumber))
                {
                    transactionCount++;
                    // Begin and commit are called for every item with the item count and a running
                    // counter. The base class decides how many items go into one local
                    // transaction.
                    BeginTransaction(total);

                    if (serviceHierarchy.Deleted)
                    {
                        localizationProcess.Call(x => x.DeleteServiceHierarchy(serviceHierarchy.SapId));
                    }
                    else
                    {
                        var clientServiceHierarchy =
                            new Tuple<string, string, string, string, string>(serviceHierarchy.ModelType, serviceHierarchy.SapId, serviceHierarchy.Division, serviceHierarchy.ServiceBusinessUnit, serviceHierarchy.Level3Description);

                        localizationProcess.Call(x => x.AddUpdateServiceHierarchyDownload(clientServiceHierarchy));
                    }

                    // The tracking value is updated inside the same transaction as the item, so a
                    // rollback also undoes the resume point.
                    UpdateDataTrackingData(serviceHierarchy.SequenceNumber);
                    CommitTransaction(transactionCount);
                    // Progress advances for each saved item, so the display counts items actually
                    // written, across batches up to the total.
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception e)
            {
                // The failure is logged before the rollback, so the logged exception is the
                // original one and not any error from the rollback.
                ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>().Error(
                    "Error while saving service hierarchies", e);
                RollbackTransaction();
                throw;
            }
        }
    }
}
