/*
 * Downloads model type instrument records from the instrument type service in fixed-size batches
 * and stores them locally. Start resumes from the sequence number kept in the
 * "ModelTypeInstrument" data tracking record and calls Get repeatedly. Get fetches one batch,
 * hands it to SaveModelTypeInstruments, advances the shared sequence number to the batch maximum
 * and reports progress. SaveModelTypeInstruments writes the batch and the updated tracking record
 * in one local transaction. Results are reported through OnStarted, OnProgress, OnCompleted and
 * OnError with translated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    class ModelTypeInstrumentDownloadProcess : DataProcessBase
    {
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_MODELTYPEINSTRUMENT") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType => ProcessTypes.ModelTypeInstrumentDownload;

        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> {ProcessTypes.InstrumentTypeDownload};

        public override void Start(int count)
        {
            // UpdatedDatabase stays false when there is nothing to download and is set true only
            // once a download starts.
            UpdatedDatabase = false;

            // A count of zero completes at once without contacting the service.
            if (count == 0)
            {
                OnCompleted(
                    TranslationDictionary.GetText("SYNC_NO") + " " +
                    TranslationDictionary.GetText("SYNC_MODELTYPEINSTRUMENT") + "s " +
                    TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
            }
            else
            {
                UpdatedDatabase = true;
                OnStarted(
                    TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " +
                    TranslationDictionary.GetText("SYNC_MODELTYPEINSTRUMENT") + "(s)");
                
                var service = InitializeServiceClient<IInstrumentTypeService>();

                try
                {
                    // The last stored sequence number, or 0 when no tracking record exists, is
                    // where the download resumes.
                    var lastSequenceUpdate = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("ModelTypeInstrument", null)).FirstOrDefault();

                    var currentIndex = 0;
                    // Starting at 1 lets the loop run its first iteration.
                    var currentItemsReceived = 1;
                    var sequenceNumber = lastSequenceUpdate?.SequenceNumber ?? 0;
                    // The loop ends on an empty batch, a lost connection, or a batch shorter than
                    // BatchDownloadSize. Example with a batch size of 100 and count 250: batches
                    // of 100, 100 and 50 arrive, the third breaks the loop, and currentIndex ends
                    // at 250.
                    while (currentItemsReceived > 0 && count > 0 && !ServiceAccess.ConnectionLost)
                    {
                        currentItemsReceived = Get(currentIndex, count, ref sequenceNumber, service);
                        currentIndex += currentItemsReceived;
                        if (currentItemsReceived < BatchDownloadSize) break;
                    }

                    // A lost connection is reported as an error rather than completion, even when
                    // some batches were already saved.
                    if (ServiceAccess.ConnectionLost)
                    {
                        OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    }
                    else
                    {
                        OnCompleted(currentIndex + " " + TranslationDictionary.GetText("SYNC_MODELTYPEINSTRUMENT") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                    }
                }
                catch (Exception ex)
                {
                    OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_MODELTYPEINSTRUMENT") + "s", ex, true);
                    // The error is reported first and then rethrown, so both the event listeners
                    // and the caller see it.
                    throw;
                }
            }
        }

        /// <summary>
        /// current is a copy: the running total lives in the caller's currentIndex, and here
        /// current only builds the progress figures. sequenceNumber is advanced through ref for the
        /// next request.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IInstrumentTypeService service)
        {
            var modelTypeInstruments = service.GetModelTypeInstruments(sequenceNumber, BatchDownloadSize);

            if (modelTypeInstruments.Any())
            {
                SaveModelTypeInstruments(modelTypeInstruments);

                sequenceNumber = modelTypeInstruments.Max(x => x.SequenceNumber);
                current += modelTypeInstruments.Count;
                OnProgress(current, totalCount,
                    TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_MODELTYPEINSTRUMENT") + "(s)");
            }

            // Returns the number of items received, zero when the service returned none.
            return modelTypeInstruments.Count;
        }
        
        private void SaveModelTypeInstruments(IEnumerable<ModelTypeInstrument> modelTypeInstrumentes)
        {
            var transaction = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var modelTypeInstrumentProcess = Proxy.Current.Factory.CreateProxy<IModelTypeInstrumentProcess>();
            var lastSequenceUpdateProccess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                // lastSequence ends as the sequence number of the last item in the order received,
                // and that value is stored in the tracking record.
                var lastSequence = 0;
                transaction.Call(x => x.BeginTransaction());
                foreach (var modelTypeInstrument in modelTypeInstrumentes)
                {
                    // Deleted items are removed by model type name and instrument type code. Other
                    // items are added or updated with their range and allow flags.
                    if (modelTypeInstrument.Deleted)
                    {
                        modelTypeInstrumentProcess.Call(x =>
                        x.DeleteModelTypeInstrument(modelTypeInstrument.ModelTypeName, modelTypeInstrument.InstrumentTypeCode));
                    }
                    else
                    {
                        modelTypeInstrumentProcess.Call(x =>
                        x.AddUpdateModelTypeInstrumentDownload(modelTypeInstrument.ModelTypeName, modelTypeInstrument.InstrumentTypeCode, modelTypeInstrument.MaxRange,
                                modelTypeInstrument.AllowClass, modelTypeInstrument.AllowConfiguration, modelTypeInstrument.AllowUnitOfMeasure));
                    }

                    lastSequence = modelTypeInstrument.SequenceNumber;
                }

                // The existing tracking record is reused, or a new one is initialized. It is saved
                // inside the same transaction as the batch, so the stored position and the saved
                // rows commit or roll back together.
                var lastSequenceUpdate = lastSequenceUpdateProccess.Call(x => x.GetByTypeAndServiceTool("ModelTypeInstrument", null)).FirstOrDefault() ?? lastSequenceUpdateProccess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "ModelTypeInstrument";
                lastSequenceUpdate.SequenceNumber = lastSequence;
                lastSequenceUpdateProccess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transaction.Call(x => x.Commit());
            }
            catch
            {
                // Any failure rolls back the whole batch, including the tracking update, and
                // rethrows.
                transaction.Call(x => x.Rollback());
                throw;
            }
        }

        public ModelTypeInstrumentDownloadProcess() : base(ServiceLifeStyle.Reuse)
        {
        }
    }
}
