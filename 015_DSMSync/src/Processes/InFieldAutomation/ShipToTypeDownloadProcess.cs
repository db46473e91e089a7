/*
 * Downloads ship-to types from the in-field automation service in batches and mirrors them into
 * the local store. The base download process calls CallWebService with the current sequence
 * numbers and a batch size, then passes the compressed reply to ProcessReceivedData. That method
 * decompresses the batch and saves each item in sequence order inside the base transaction
 * helpers. It then replaces the sequence list with the highest sequence number seen, so the next
 * call continues from that point.
 */
namespace DSMSync.Processes.InFieldAutomation
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Castle.Core.Logging;
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using Microsoft.Practices.ServiceLocation;

    #endregion

    /// <summary>
    /// Has no process dependencies and turns off multi-territory sequence collection,
    /// updated-database flag handling and the start-time count check.
    /// </summary>
    internal class ShipToTypeDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ShipToType>>>
    {
        /// <summary>
        /// All three sizes go straight to the base, which is told to use ServiceLifeStyle.NoCache
        /// for the service.
        /// </summary>
        public ShipToTypeDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, ServiceLifeStyle.NoCache)
        {
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.ShipToTypeDownload;
            }
        }

        protected override bool CollectSequenceNumberForMultipleTerritories
        {
            get
            {
                return false;
            }
        }

        protected override bool ManageUpdatedDatabaseFlag
        {
            get
            {
                return false;
            }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // A new empty list is built on each read, so this process waits on no other
                // download.
                return new List<ProcessTypes>();
            }
        }

        protected override SyncProcess SyncProcessType
        {
            get
            {
                return SyncProcess.ShipToType;
            }
        }

        protected override bool VerifyCountOnStart
        {
            get
            {
                return false;
            }
        }

        #region Overrides of NegotiableDataDownloadProcess<IInFieldAutomationService,CompressedMessage<IEnumerable<ShipToType>>>

        /// <summary>
        /// Calls the web service.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="sequenceNumbers">The sequence numbers.</param>
        /// <param name="batchSizeToDownload">The batch size to download.</param>
        /// <returns></returns>
        protected override CompressedMessage<IEnumerable<ShipToType>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Only the first sequence entry is sent; after a saved batch, ProcessReceivedData
            // leaves exactly one entry, holding the batch maximum.
            return service.GetShipToTypes(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
        }

        /// <summary>
        /// Processes the received data.
        /// </summary>
        /// <param name="serviceResponse">The service response.</param>
        /// <param name="sequenceNumbers">The sequence numbers.</param>
        /// <returns></returns>
        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ShipToType>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // Materialized once so the emptiness check, the save and the maximum all read the same
            // decompressed list.
            var types = serviceResponse.DecompressData().ToList();

            // An empty batch returns false before anything is saved, and sequenceNumbers stays as
            // it was.
            if (!types.Any())
            {
                return false;
            }

            Save(types, ref progress, totalNumberOfItemsToDownload);

            // Deleted items count toward the maximum too: for a batch with sequence numbers 101,
            // 105 and 103, the next request starts from 105.
            sequenceNumbers = new List<SequenceNumberData>
              {
                  new SequenceNumberData { SequenceNumber = types.Max(x => x.SequenceNumber) }
              };

            return true;
        }

        private void Save(List<ShipToType> types, ref int progress, int totalNumberOfItemsToDownload)
        {
            var proxyShipToType = DSMUtilities.Proxy.Current.Factory.CreateProxy<IShipToTypeProcess>();
            var itemsToSaveCount = types.Count;
            var itemsCounter = 0;
            try
            {
                // Items are written in ascending sequence order, so data tracking is updated from
                // lowest to highest.
                foreach (var type in types.OrderBy(x => x.SequenceNumber))
                {
                    itemsCounter++;
                    // Each item opens a transaction with the batch count and commits with its
                    // 1-based position in the batch.
                    BeginTransaction(itemsToSaveCount);

                    // Deletes go by code and are not written to data tracking; only adds and
                    // updates call UpdateDataTrackingData.
                    if (type.Deleted)
                    {
                        proxyShipToType.Call(x => x.DeleteFromSync(type.Code));
                    }
                    else
                    {
                        proxyShipToType.Call(x => x.AddUpdateFromSync(type.Code));
                        UpdateDataTrackingData(type.SequenceNumber);
                    }

                    CommitTransaction(itemsCounter);

                    // progress is passed by ref, so the count keeps growing across batches.
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception err)
            {
                // A failure is logged, the open transaction is rolled back, and the exception is
                // rethrown with its original stack.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving ship to types", err);
                RollbackTransaction();
                throw;
            }
        }
        #endregion
    }
}
