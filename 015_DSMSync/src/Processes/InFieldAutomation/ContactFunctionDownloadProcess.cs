/*
 * Downloads contact function records from the in-field automation service in batches and applies
 * them locally through the contact function process proxy. As a NegotiableDataDownloadProcess, it
 * provides two overrides that take the sequence number list and batch size: CallWebService makes
 * the web call, and ProcessReceivedData handles the response. ProcessReceivedData decompresses a
 * batch, saves it item by item inside transactions, and replaces the sequence number list with the
 * highest number received so the next call continues from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using DSMUtilities;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.InFieldAutomation
{
    class ContactFunctionDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ContactFunction>>>
    {
        public ContactFunctionDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, DSMApplication.Service.Utilities.ServiceLifeStyle.Reuse)
        { }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ContactFunctionDownload; }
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
            get { return false; }
        }
        /// <summary>
        /// Returns a new empty list on every read, so no other process type is listed as a
        /// prerequisite of this one.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>() { };
            }
        }

        protected override SyncProcess SyncProcessType
        {
            get
            {
                return SyncProcess.ContactFunction;
            }
        }

        protected override bool VerifyCountOnStart { get { return false; } }

        /// <summary>
        /// Only the first entry of the sequence number list is sent, together with the requested
        /// batch size.
        /// </summary>
        protected override CompressedMessage<IEnumerable<ContactFunction>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            return service.GetContactFunctions(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ContactFunction>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            var localizations = serviceResponse.DecompressData().ToList();

            // An empty batch returns false without saving anything or touching the sequence number
            // list; a non-empty batch returns true once it is saved.
            if (!localizations.Any())
            {
                return false;
            }

            Save(localizations, ref progress, totalNumberOfItemsToDownload);

            // The list is replaced by a single entry holding the highest sequence number in the
            // batch; for items numbered 5, 9 and 7 the next call is made with 9.
            sequenceNumbers = new List<SequenceNumberData>()
                {
                    new SequenceNumberData()
                          {
                              SequenceNumber = localizations.Max(x => x.SequenceNumber)
                          }
                };
            return true;
        }

        private void Save(List<ContactFunction> contactFuncs, ref int progress, int totalNumberOfItemsToDownload)
        {
            var proxyContactFunctionProcess = Proxy.Current.Factory.CreateProxy<IContactFunctionProcess>();

            int total = contactFuncs.Count;
            int saveTransactionCounter = 0;
            try
            {
                // Items are applied in ascending sequence order, so tracking data moves from lower
                // to higher numbers even if the service returned them unordered.
                foreach (var type in contactFuncs.OrderBy(x => x.SequenceNumber))
                {
                    saveTransactionCounter++;
                    // BeginTransaction receives the batch size and CommitTransaction the one-based
                    // position of the item, so a three-item batch passes 1, 2 and 3 to the commit
                    // calls.
                    BeginTransaction(total);
                    if (type.Deleted)
                    {
                        proxyContactFunctionProcess.Call(x => x.DeleteFromSync(type.Code));
                    }
                    else
                    {
                        proxyContactFunctionProcess.Call(x => x.AddUpdateFromSync(
                            type.Code)
                            );
                        // Only added or updated items pass their sequence number to
                        // UpdateDataTrackingData; deletions do not.
                        UpdateDataTrackingData(type.SequenceNumber);
                    }

                    CommitTransaction(saveTransactionCounter);
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged, the open transaction is rolled back, and the exception is
                // rethrown to the caller.
                ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>().Error("Error while saving contact function download data", ex);
                RollbackTransaction();
                throw;
            }
        }
    }
}
