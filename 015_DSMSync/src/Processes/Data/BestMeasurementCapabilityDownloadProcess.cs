/*
 * Downloads best measurement capability records from the equipment service in batches and writes
 * them locally, keeping per-provider sequence numbers so each request can ask only for records
 * past what is already stored. Start builds the sequence list with GetSequenceNumberData and then
 * calls Get repeatedly. Get fetches one batch using that list and passes it to
 * SaveBestMeasurementCapability. The save applies deletes and add/updates inside one transaction,
 * raises the in-memory sequence numbers, and writes them to the update tracking records before
 * committing. The same sequence list object is used for every batch, so each request carries the
 * numbers raised by the previous save.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using ServiceContracts = VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    internal class BestMeasurementCapabilityDownloadProcess : DataProcessBase
    {
        #region Constructor

        public BestMeasurementCapabilityDownloadProcess() : base(ServiceLifeStyle.NoCache)
        {
        }

        #endregion

        #region Properties

        #region MessageKey

        public override string MessageKey { get { return TranslationDictionary.GetText("SYNC_BESTMEASUREMENTCAPABILITY") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); } }

        #endregion

        #region ProcessType

        public override ProcessTypes ProcessType { get { return ProcessTypes.BestMeasurementCapabilitiesDownload; } }

        #endregion

        #region ProcessDepedencies

        /// <summary>
        /// A new list is built on each read. This process declares the configuration and equipment
        /// downloads as the processes it depends on.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies { get { return new List<ProcessTypes>() { ProcessTypes.ConfigurationDownload, ProcessTypes.EquipmentDownload }; } }

        #endregion

        #endregion

        #region Utilities

        /// <summary>
        /// Starts from the stored tracking records of type "BestMeasurementCapability". It then
        /// adds a zero entry for each provider linked to the current user that has no matching
        /// record. For example, a stored record (provider 7, no territory, 120) covers a linked
        /// provider 7 in territory "North", so nothing is added for it. A linked provider 8 with an
        /// empty territory with no record gets the entry (8, null, 0).
        /// </summary>
        internal static List<SequenceNumberData> GetSequenceNumberData()
        {
            List<DSMUtilities.Utilities.ServiceProvider> linkedProvider = DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName);

            List<SequenceNumberData> tempSeqNumberData = new List<SequenceNumberData>();

            //Create Sequence data from existing records
            Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByType("BestMeasurementCapability")).ForEach(x =>
            {
                SequenceNumberData temp = new SequenceNumberData()
                {
                    SequenceNumber = x.SequenceNumber,
                    ServiceProviderId = x.ServiceProviderId,
                    ServiceTerritory = x.Territory?.ServiceTerritory,
                };

                tempSeqNumberData.Add(temp);
            });

            //Add the providers that have no sequence data in the system yet, defaulting to 0

            if (linkedProvider != null)
            {
                foreach (DSMUtilities.Utilities.ServiceProvider provider in linkedProvider)
                {
                    // An existing entry counts as a match when the provider ids are equal and the
                    // entry either has no territory or has exactly the provider's territory.
                    if (!tempSeqNumberData.Exists(x => x.ServiceProviderId == provider.ServiceProviderId && (x.ServiceTerritory == null || x.ServiceTerritory == provider.ServiceTerritory)))
                    {
                        SequenceNumberData temp = new SequenceNumberData()
                        {
                            SequenceNumber = 0,
                            ServiceProviderId = provider.ServiceProviderId,
                            ServiceTerritory = string.IsNullOrEmpty(provider.ServiceTerritory) ? null : provider.ServiceTerritory
                        };

                        tempSeqNumberData.Add(temp);
                    }
                }
            }

            return tempSeqNumberData;
        }

        #endregion

        #region Start

        public override void Start(int count)
        {
            // With nothing to download, the process completes with false and the service is never
            // called.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_BESTMEASUREMENTCAPABILITY") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_BESTMEASUREMENTCAPABILITY") + "(s)");

            int current = 0;
            var result = 1;
            int batchSize = BatchDownloadSize;

            IEquipmentService service = InitializeServiceClient<IEquipmentService>();

            try
            {
                //Get SN Collection

                List<SequenceNumberData> sequenceData = GetSequenceNumberData();

                // Stops when a batch returns no records, when the count is zero, or when the
                // service connection is reported lost.
                while (result > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                {
                    // Get raises the numbers inside sequenceData after saving, so the next request
                    // asks for records past the last ones stored.
                    result = Get(current, count, ref sequenceData, service);

                    // current is the running total of records saved, and it is used in the
                    // completion message.
                    current += result;

                    // A batch smaller than the batch size is taken as the last page. For example,
                    // with batchSize 100 and batches of 100, 100 and 37, current ends at 237 and
                    // the loop stops after the third call.
                    if (result < batchSize)
                        break;
                }

                // A lost connection is reported as an error even when earlier batches were already
                // saved and committed.
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_BESTMEASUREMENTCAPABILITY") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (System.Exception exception)
            {
                // The failure is reported and then rethrown, so the caller still sees the
                // exception.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_BESTMEASUREMENTCAPABILITY") + "s", exception, true);
                throw;
            }
        }

        #endregion

        #region Get

        private int Get(int current, int totalCount, ref List<SequenceNumberData> sequenceData, VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts.IEquipmentService service)

        {
            // Only the sequence list and the user name are sent; the batch size is not passed, so
            // the service decides how many records come back.
            var result = service.GetBestMeasurementCapabilities(sequenceData, DSMUtilities.Utilities.ConfigurationData.UserName);
            if (result.Any())
            {
                SaveBestMeasurementCapability(result, ref sequenceData);
                // This changes only the local copy of current, which is used for the cumulative
                // progress text. Start adds the returned count to its own total.
                current = current + result.Count();
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_BESTMEASUREMENTCAPABILITY") + "(s)");
            }

            return result.Count;
        }

        #endregion

        #region Save

        private void SaveBestMeasurementCapability(IEnumerable<BestMeasurementCapability> bestMeasurementCapability, ref List<SequenceNumberData> sequenceNumbers)
        {
            var transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var bestMeasurementCapabilityProcess = Proxy.Current.Factory.CreateProxy<IBestMeasurementCapabilityProcess>();
            var dataUpdateTrackingProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var territoryProcess = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>(); 

            try
            {
                int sn = 0;

                // All changes in the batch and the tracking updates are written in one
                // transaction. The catch block rolls it back if any step throws.
                transactionProcess.Call(x => x.BeginTransaction());

                //Save each best measurement capability out of the list from the service into the database.
                foreach (var item in bestMeasurementCapability)
                {
                    // A deleted item is removed; any other item goes through the add/update below
                    // with the same provider and weight class.
                    if (item.Deleted == true)
                    {
                        // Delete
                        bestMeasurementCapabilityProcess.Call(x => x.DeleteBestMeasurementCapability(item.ServiceProvider, item.WeightClass));
                    }
                    else
                    {
                        // Save/Update

                        var clientBestMeasurementCapabilityDownload = Tuple.Create(item.ServiceProvider, item.WeightClass, item.Coefficient, item.Maximum);
                        var result = bestMeasurementCapabilityProcess.Call(x => x.AddUpdateBestMeasurementCapabilityDownload(clientBestMeasurementCapabilityDownload));
                    }

                    // The sequence number is taken from every item, deleted ones included, so
                    // deletions also move the provider's position forward.
                    sn = item.SequenceNumber;

                    //Update the SN object
                    foreach (var s in sequenceNumbers.Where(x => x.ServiceProviderId == item.ServiceProvider).ToList())
                    {
                        // Numbers are only ever raised, and this applies to every territory entry
                        // of the item's provider. For example, entries for provider 7 at 50 and 80
                        // with an item at 60 become 60 and 80.
                        if (sn > s.SequenceNumber)
                            s.SequenceNumber = sn;
                    }
                }

                //Save the last SNs off to the UpdateTracking Table
                var existingTracking = dataUpdateTrackingProcess.Call(x => x.GetByType("BestMeasurementCapability"));

                foreach (var s in sequenceNumbers)
                {
                    // Reuses the stored tracking record for this provider when its territory is
                    // null or matches ignoring case. If there is none, a new record is
                    // initialized.
                    var update = existingTracking.FirstOrDefault(x => x.ServiceProviderId == s.ServiceProviderId && (x.Territory == null || x.Territory.ServiceTerritory.Equals(s.ServiceTerritory, StringComparison.InvariantCultureIgnoreCase))) ?? dataUpdateTrackingProcess.Call(x => x.InitializeDataUpdateTracking());
                    update.DataType = "BestMeasurementCapability";
                    update.ServiceProviderId = s.ServiceProviderId;
                    update.SequenceNumber = s.SequenceNumber;
                    // The territory is looked up again by name and provider id for each entry,
                    // including entries whose territory is null.
                    update.Territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(s.ServiceTerritory, s.ServiceProviderId));

                    // Every entry is saved, including those this batch left unchanged.
                    dataUpdateTrackingProcess.Call(x => x.SaveDataUpdateTracking(update, true));
                }

                transactionProcess.Call(x => x.Commit());
            }
            catch (Exception)
            {

                // Rolls back the whole batch, then rethrows so that Start reports the error.
                transactionProcess.Call(x => x.Rollback());
                throw;

            }

        }

        #endregion
    }
}
