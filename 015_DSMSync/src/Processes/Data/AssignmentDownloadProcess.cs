/*
 * Downloads service assignments from the server one at a time, resuming after the sequence number
 * stored under "Assignment" in the local data update tracking record. Start reads that sequence
 * and then calls Get repeatedly. Get fetches the next assignment and hands it to SaveAssignment,
 * which deletes or stores it and records its sequence in one transaction; only after that does Get
 * move the shared sequence forward. When the contract-sync flag captured by Start is true,
 * contracts for each kept assignment are fetched and saved after the commit. The process declares
 * dependencies on the assignment type and assignment type localization downloads.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.Core;
using BELDAVIK.Core.Extensions;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using DSMSync.Utilities;
using DSMUtilities;

namespace DSMSync.Processes.Data
{
    internal class AssignmentDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Informs whether user has access to sync contract data
        /// </summary>
        private bool? canSyncContractChanges = null;

        public AssignmentDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        /// <summary>
        /// Message to be displayed when sync process is initiated
        /// </summary>
        public override string MessageKey
        {
            get
            {
                return $"{TranslationDictionary.GetText("SYNC_ASSIGNMENT")} {TranslationDictionary.GetText("SYNC_DOWNLOAD")}";
            }
        }

        /// <summary>
        /// Type of sync process
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.AssignmentDownload;
            }
        }

        /// <summary>
        /// AssignmentDownload has a process dependency on these processes
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // A new list is built on each read, so callers cannot change the stored
                // dependencies through the returned list.
                return new List<ProcessTypes>() { ProcessTypes.AssignmentTypeDownload, ProcessTypes.AssignmentTypeLocalizationDownload };
            }
        }

        /// <summary>
        /// Start the assignment download sync process
        /// </summary>
        /// <param name="count">Number of assignments to be processed</param>
        public override void Start(int count)
        {
            // Captured once per run. It is null when no user information is available, and
            // SaveAssignment treats null like false, so contracts are fetched only when the flag
            // is explicitly true.
            this.canSyncContractChanges = DSMUtilities.Utilities.GetUserInformation()?.AllowContractSync;
            UpdatedDatabase = false;

            // With nothing to download, the process completes with false as the second argument,
            // UpdatedDatabase stays false and no service client is created.
            if (count == 0)
            {
                OnCompleted($"{TranslationDictionary.GetText("SYNC_NO")} {TranslationDictionary.GetText("SYNC_ASSIGNMENT")}s {TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD")}", false);
                return;
            }

            //Database has been updated
            UpdatedDatabase = true;

            OnStarted($"{TranslationDictionary.GetText("SYNC_DOWNLOADING")} {count} {TranslationDictionary.GetText("SYNC_ASSIGNMENT")}(s)");
            
            IInFieldAutomationService service = InitializeServiceClient<IInFieldAutomationService>();
                
            try
            {
                IProxy<IDataUpdateTrackingProcess> utilityProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
                // The "Assignment" tracking record holds the sequence of the last assignment
                // stored; with no record, the download starts from sequence 0.
                var lastUpdate = utilityProxy.Call(x => x.GetByTypeAndServiceTool("Assignment", null)).FirstOrDefault();

                int totaldownloaded = 0;
                // Seeded with 1 only so the loop body runs at least once; afterwards it holds
                // Get's result, 1 or 0.
                int maxDownload = 1;
                int sequenceNumber = lastUpdate?.SequenceNumber ?? 0;

                // count only guards entry and feeds the progress text; the loop keeps requesting
                // assignments until the server returns none or the connection is flagged lost.
                while (maxDownload > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    maxDownload = Get(totaldownloaded, count, ref sequenceNumber, service);
                    totaldownloaded += maxDownload;
                }

                // A lost connection ends the loop early and is reported as an error rather than a
                // completion, while assignments saved before it stay committed.
                if (ServiceAccess.ConnectionLost)
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                else
                    OnCompleted($"{totaldownloaded} {TranslationDictionary.GetText("SYNC_ASSIGNMENT")}(s) {TranslationDictionary.GetText("SYNC_DOWNLOADED")}", true);
            }
            catch (Exception ex)
            {
                // Failures from SaveAssignment arrive here after it has rolled back and reported
                // the single assignment; this reports the overall failure and rethrows to the
                // caller.
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_ASSIGNMENT")}s", ex, true);
                throw;
            }
            finally
            {
                // Runs after completion, connection loss and exceptions alike, once the final
                // OnCompleted or OnError has fired.
                CleanupEventHandlers();
            }
        }

        /// <summary>
        /// Get the assignment from the server
        /// </summary>
        /// <param name="current">Current index of the data to be processed</param>
        /// <param name="totalCount">Total number of assignments to be processed</param>
        /// <param name="service">The service client used to download assignment from server</param>
        /// <returns>The number of assignments downloaded from the server</returns>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            // Asks for the next assignment of the configured user after sequenceNumber; a null
            // result means nothing more is pending and ends the loop.
            var downloadAssignment = service.GetAssignment(DSMUtilities.Utilities.ConfigurationData.UserName, sequenceNumber);

            if (downloadAssignment != null)
            {
                //Save/Delete the assignment
                this.SaveAssignment(downloadAssignment, service);

                //Set last downloaded sequence
                sequenceNumber = downloadAssignment.SequenceNumber;

                // current is the count already downloaded, so with current 3 and totalCount 10 the
                // progress reads 4/10.
                current = current + 1;
                OnProgress(current, totalCount, $"{TranslationDictionary.GetText("SYNC_DOWNLOADED")} {current}/{totalCount} {TranslationDictionary.GetText("SYNC_ASSIGNMENT")}(s)");
                // At most one assignment is handled per call, so the result doubles as the loop's
                // continue flag.
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Save the downloaded assignment into database
        /// </summary>
        /// <param name="assignment">The assignment downloaded from server</param>
        /// <param name="service">The service client used to download assignment from server</param>
        private void SaveAssignment(Assignment assignment, IInFieldAutomationService service)
        {
            IProxy<ITransactionProcess> transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IAssignmentProcess> assignmentProxy = Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
            IProxy<IDataUpdateTrackingProcess> utilityProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();

            try
            {
                // The assignment change and its new sequence number are written inside this
                // transaction, so either both are kept or both are rolled back.
                transactionProxy.Call(x => x.BeginTransaction());

                if (assignment.Deleted)
                {
                    // When the deleted assignment is the one held in LockedAssignment, it is
                    // flagged as deleted; both the service order and the assignment identifiers
                    // must match.
                    if (LockedAssignment.CSAServiceOrderId == assignment.CSAServiceOrderIdentifier && LockedAssignment.CSAAssignmentId == assignment.CSAAssignmentIdentifier)
                    {
                        LockedAssignment.IsAssignmentDeleted = true;
                    }

                    assignmentProxy.Call(x => x.DeleteDownloadedAssignment(assignment.CSAServiceOrderIdentifier, assignment.CSAAssignmentIdentifier));

                    //Remove any associated contract
                    var contractProxy = Proxy.Current.Factory.CreateProxy<IContractProcess>();
                    // Contracts are looked up by assignment identifier, and each one is removed by
                    // its AssignmentId and SAPContractId within the same transaction.
                    var assocaitedContracts = contractProxy.Call(u => u.GetContractsForAssignment(assignment.CSAAssignmentIdentifier));
                    if(assocaitedContracts.Count > 0)
                    {
                        assocaitedContracts.ForEach(y => contractProxy.Call(g => g.RemoveContractForAssignment(y.AssignmentId, y.SAPContractId)));
                    }
                }
                else
                {
                    var serviceAssignment = CSA.Deserialize(assignment.AssignmentXml);
                    // The ship-to customer supplies the country, postal code and state. If the
                    // header has no customer of type "ship", this is null, reading its fields
                    // throws, and the save is rolled back.
                    var serviceAssignmentShipTo = serviceAssignment.assignment_header.customers.FirstOrDefault(x => x.type == "ship");

                    // Serial numbers of every iObject under every sst entry are flattened,
                    // de-duplicated and joined with the separator; for example, serials A, B and A
                    // across two entries yield A, the separator, then B.
                    var deviceSerializedIbases = string.Join(BELDAVIK.EVNOVIK.Constants.IObjectSeparator, serviceAssignment.serviceItem.sst.SelectMany(x => x.iObjects.Select(y => y.serialNumber)).Distinct());

                    // ETA keeps its own hour and minute with 0 passed as the last part, which
                    // drops the seconds; DateTime.Now records when this download was stored.
                    var downloadedAssignment = new AssignmentContract(
                        assignment.CSAAssignmentIdentifier,
                        assignment.CSAServiceOrderIdentifier,
                        assignment.AssignmentXml,
                        serviceAssignment.assignment_header.type,
                        assignment.ETA.SetTimePart(assignment.ETA.Hour, assignment.ETA.Minute, 0),
                        assignment.Duration,
                        assignment.CustomerName,
                        assignment.CustomerAddress,
                        assignment.CustomerLocationNumber,
                        assignment.CustomerCity,
                        assignment.WorkDescription,
                        serviceAssignmentShipTo.country,
                        serviceAssignmentShipTo.postalCode,
                        serviceAssignmentShipTo.state,
                        DateTime.Now,
                        deviceSerializedIbases);

                    assignmentProxy.Call(x => x.AddUpdateAssignmentDownload(downloadedAssignment));
                }

                // The tracking record is created on first use; either way it ends up holding this
                // assignment's sequence, which Start reads on the next run.
                var lastSequenceUpdate = utilityProxy.Call(x => x.GetByTypeAndServiceTool("Assignment", null)).FirstOrDefault() ?? utilityProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "Assignment";
                lastSequenceUpdate.SequenceNumber = assignment.SequenceNumber;
                utilityProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                // Contract data is fetched after the commit, so the assignment and its sequence
                // are already stored when that step runs.
                transactionProxy.Call(x => x.Commit());

                //Download/Overwrite Contract info
                if(this.canSyncContractChanges.HasValue && this.canSyncContractChanges.Value && !assignment.Deleted)
                {
                    // Contracts are requested for this one assignment only.
                    var contractData = service.GetContractsData(new System.Collections.Generic.List<string> { assignment.CSAAssignmentIdentifier });

                    // DecompressData is called here only to test for null, then called again below
                    // to build the list.
                    if(contractData?.DecompressData() != null)
                    {
                        var contracts = contractData.DecompressData().ToList();

                        if(contracts.Count > 0)
                        {
                            ContractDataUtil.SaveContractData(contracts);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and rethrown, so Get does not advance the sequence number
                // and the failed assignment is requested again on the next sync.
                transactionProxy.Call(x => x.Rollback());
                // Reported with false as the last argument and identified by assignment and
                // service order, then rethrown so that Start's handler also reports.
                OnError($"{TranslationDictionary.GetText("SYNC_ERROR")} {TranslationDictionary.GetText("SYNC_DOWNLOADING")} {TranslationDictionary.GetText("SYNC_ASSIGNMENT")} - {assignment.CSAAssignmentIdentifier} {assignment.CSAServiceOrderIdentifier}", ex, false);
                throw;
            }
        }
    }
}
