/*
 * Downloads models from the server into the local store, using either a one-shot bulk load or a
 * paged batch download. Start tries bulk loading only when it is allowed and no local model is
 * waiting to be uploaded. Bulk loading writes the server's CSV export and loads it inside one
 * transaction; on any failure it rolls back and falls back to batch mode. Batch mode pages through
 * the server by sequence number and saves each page in its own transaction together with the
 * sequence number reached, so a later run resumes after the last committed page. Models the server
 * marks as deleted are not saved; they are queued on DeleteDataProcess.DataToBeDeleted instead.
 */
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using static DSMUtilities.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BELDAVIK.WPF.Core.Common;

namespace DSMSync.Processes.Data
{
    internal class ModelDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Used only to record bulk-load and rollback failures before falling back to batch mode.
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Queues the model's server id for removal by the delete process; ServerId must have a
        /// value, or .Value throws.
        /// </summary>
        private static void AddToDeleteQueue(Model model)
        {
            DeleteDataProcess.DataToBeDeleted.Add(new DeleteData { EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType.Model, ServerId = model.ServerId.Value });
        }

        #region Constructors

        public ModelDownloadProcess(ILogger logger)
            : base(ServiceLifeStyle.Reuse)
        {
            this.logger = logger;
        }

        #endregion

        #region Public Members

        #region Properties

        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_MODEL") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ModelDownload; }
        }

        /// <summary>
        /// Each saved model is mapped using its manufacturer's server id, so the manufacturer
        /// download is listed as a dependency alongside model upload.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>() { ProcessTypes.ModelUpload, ProcessTypes.ManufacturerDownload }; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A zero count finishes immediately without contacting the server; OnCompleted gets false
        /// here and true after an actual download.
        /// </summary>
        public override void Start(int count)
        {
            if (count == 0)
            {
                this.OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_MODEL") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                return;
            }

            this.OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_MODEL") + "(s)");
            var service = this.InitializeServiceClient<IModelService>();
            try
            {
                // Bulk load is attempted only when tracking allows it for Model with Manufacturer
                // listed and no local model has unsent changes; every other case goes to batch
                // paging.
                if (Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetCanBulkLoad("Model", new List<string>() { "Manufacturer" })))
                {
                    if (!Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.ChangedModelsExist()))
                    {
                        IProxy<ITransactionProcess> transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
                        try
                        {
                            // Bulk load runs in one transaction, so a failure partway leaves no
                            // partial data before the batch fallback starts.
                            transactionProcess.Call(x => x.BeginTransaction());
                            GetBulkModels(service);
                            transactionProcess.Call(x => x.Commit());
                            OnCompleted(count.ToString() + " " + TranslationDictionary.GetText("SYNC_MODEL") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                        }
                        catch (Exception ex)
                        {
                            logger.Error("Error bulk loading models.  Now downloading in batch.", ex);
                            // A rollback failure is only logged, so the batch fallback still runs.
                            try
                            {
                                transactionProcess.Call(x => x.Rollback());
                            }
                            catch (Exception processEx) { logger.Error("Error rolling back transaction", processEx); }
                            GetBatchModels(count, service);
                        }
                    }
                    else
                    {
                        GetBatchModels(count, service);
                    }
                }
                else
                {
                    GetBatchModels(count, service);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the batch fallback, is reported and then
                // rethrown to the caller.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_MODEL") + "s", ex, true);
                throw;
            }
        }

        /// <summary>
        /// Fetches one page after sequenceNumber, saves it and advances sequenceNumber to the
        /// highest sequence in the page, so the next call continues from there. Returns the page
        /// size, which is zero when the server has nothing more. Example: with sequenceNumber 500,
        /// a page of 100 with sequences 501–600 leaves sequenceNumber at 600 and current advanced
        /// by 100.
        /// </summary>
        private int Get(int current, int totalCount, int numberToGet, ref int sequenceNumber, IModelService service)
        {
            IList<Model> models = service.GetBatchModelData(sequenceNumber, numberToGet);
            if (models.Any())
            {
                this.SaveModels(models);
                sequenceNumber = models.Max(x => x.SequenceNumber);
                current += models.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_MODEL") + "(s)");
            }
            return models.Count;
        }

        private void GetBatchModels(int count, IModelService service)
        {
            // Resumes from the sequence number last committed by SaveModels, or from 0 when no
            // tracking record exists.
            IDataUpdateTracking tracking = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("Model", null)).FirstOrDefault();
            int totalFetched = 0;
            // Starts at 1 only so that the loop condition admits the first fetch.
            int fetch = 1;
            int fetchSize = BatchDownloadSize;
            int sequenceNumber = tracking != null ? tracking.SequenceNumber : 0;
            while (fetch > 0 && count > 0 && !ServiceAccess.ConnectionLost)
            {
                fetch = Get(totalFetched, count, fetchSize, ref sequenceNumber, service);
                totalFetched += fetch;
                // A short page means the server is exhausted; e.g. with fetchSize 100, pages of
                // 100, 100 and 37 stop after the third, leaving totalFetched at 237.
                if (fetch < fetchSize)
                    break;
            }

            // If the connection dropped, the pages already saved stay committed and the next run
            // resumes from their sequence number.
            if (ServiceAccess.ConnectionLost)
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
            else
                OnCompleted(totalFetched.ToString() + " " + TranslationDictionary.GetText("SYNC_MODEL") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
        }

        /// <summary>
        /// Writes the server's export to a fixed CSV path as UTF-16, then has the local model
        /// process load it with the export's sequence number. The finally block deletes the file
        /// whether or not loading succeeded.
        /// </summary>
        private void GetBulkModels(IModelService service)
        {
            try
            {
                BulkLoadData data = service.GetBulkModels();
                using (StreamWriter sw = new StreamWriter("C:\\DSM\\BulkLoadFiles\\Models.csv", false, Encoding.Unicode))
                {
                    sw.Write(data.Data);
                    sw.Flush();
                }
                Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.BulkLoadModelsFromFile("C:\\DSM\\BulkLoadFiles\\Models.csv", data.SequenceNumber));
            }
            finally
            {
                System.IO.File.Delete("C:\\DSM\\BulkLoadFiles\\Models.csv");
            }
        }

        /// <summary>
        /// Saves one page in a single transaction, including the tracking sequence number, so the
        /// data and the resume point commit or roll back together.
        /// </summary>
        private void SaveModels(IEnumerable<Model> models)
        {
            IProxy<ITransactionProcess> transactionProcess = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            IProxy<IModelProcess> modelProcess = Proxy.Current.Factory.CreateProxy<IModelProcess>();
            IProxy<IDataUpdateTrackingProcess> dataUpdateProcess = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                int sequenceNumber = 0;
                transactionProcess.Call(x => x.BeginTransaction());
                foreach (var model in models)
                {
                    if (model.Deleted)
                    {
                        AddToDeleteQueue(model);
                    }
                    else
                    {
                        var clientModelDownload = new VALTEMEX.Client.BELDAVIK.Contracts.ModelDownloadContract(model.Manufacturer.ServerId.Value, model.ModelType, model.Name, model.ProductHierarchy, model.MaterialDescription, model.SAPDefined, model.Family, (int)model.Status, model.ServerId.Value, model.IsGeneric, model.Approved);
                        modelProcess.Call(x => x.AddUpdateModelDownload(clientModelDownload));
                    }
                    // Records the sequence number of the last model enumerated, deleted ones
                    // included; this becomes the stored resume point.
                    sequenceNumber = model.SequenceNumber;
                }
                IDataUpdateTracking lastSequenceUpdate = dataUpdateProcess.Call(x => x.GetByTypeAndServiceTool("Model", null)).FirstOrDefault();
                // Creates a tracking record when none exists yet, e.g. on the first download.
                lastSequenceUpdate = lastSequenceUpdate ?? dataUpdateProcess.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "Model";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataUpdateProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));
                transactionProcess.Call(x => x.Commit());
            }
            catch
            {
                // Rolls back and rethrows, so Get, and in turn the caller of GetBatchModels, sees
                // the failure.
                transactionProcess.Call(x => x.Rollback());
                throw;
            }
        }

        #endregion

        #endregion
    }
}
