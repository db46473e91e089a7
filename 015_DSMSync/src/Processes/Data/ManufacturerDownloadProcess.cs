/*
 * Downloads manufacturers from the server into the local store. A one-shot bulk load is preferred,
 * with sequence-number-tracked batches as the fallback. The bulk path runs only when the tracking
 * process allows a bulk load and no manufacturers are changed locally. Inside a local transaction,
 * it writes the server's bulk text to a CSV file and has the local process import it. Any failure
 * there rolls back and drops into the batched path, which resumes from the stored sequence number.
 * Each batch is saved in its own transaction together with the new sequence number. Deleted
 * manufacturers are added to DeleteDataProcess.DataToBeDeleted instead of being saved.
 */
namespace DSMSync.Processes.Data
{
    using BELDAVIK.Core;
    using BELDAVIK.WPF.Core.Common;
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Translations = DSMSync.Processes.Data.Translations;
    using Castle.Core.Logging;
    using System.Text;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;

    /// <summary>
    /// Represents the download process for Manufacturer entities.
    /// </summary>
    internal class ManufacturerDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Used only to log a failed rollback of the bulk transaction.
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Records the manufacturer's server id with the Manufacturer entity type in
        /// DeleteDataProcess.DataToBeDeleted; nothing is removed locally here.
        /// </summary>
        private static void AddToDeleteQueue(Manufacturer manufacturer)
        {
            DeleteDataProcess.DataToBeDeleted.Add(new DeleteData
            {
                EntityType = EntityType.Manufacturer,
                ServerId = manufacturer.ServerId.Value
            });
        }

        public ManufacturerDownloadProcess(ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Gets a message for the current process.
        /// </summary>
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_MANUFACTURER") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        /// <summary>
        /// Gets the process type.
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ManufacturerDownload; }
        }

        /// <summary>
        /// Gets the process dependencies.
        /// <para>A process can only start when all its dependencies are finished.</para>
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            // Requires ManufacturerUpload to be finished before this download may start.
            get 
            {
                return new List<ProcessTypes>()
                {
                    ProcessTypes.ManufacturerUpload
                };
            }
        }

        /// <summary>
        /// Starts the process.
        /// </summary>
        public override void Start(int count)
        {
            // A zero count reports "none available" and skips both the bulk check and the batched
            // download.
            if (count == 0)
            {
                OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"));
                return;
            }

            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count.ToString() + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "(s)");
            
            IManufacturerService service = InitializeServiceClient<IManufacturerService>();
            try
            {
                // Asks the tracking process whether a bulk load is allowed for the Manufacturer
                // type before any data is requested from the server.
                bool canDoBulkLoad = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetCanBulkLoad("Manufacturer", new List<string>()));

                if (canDoBulkLoad)
                {
                    bool changedExist = Proxy.Current.Factory.CreateProxy<IManufacturerProcess>().Call(x => x.ChangedManufacturersExist());
                    // When local changes exist, the bulk path is skipped entirely and the batched
                    // path below is used.
                    if (!changedExist)
                    {
                        var transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
                        try
                        {
                            transactionProxy.Call(x => x.BeginTransaction());
                            GetBulkManufacturers(service);
                            transactionProxy.Call(x => x.Commit());
                            // Reports the count passed in rather than the number of rows imported,
                            // then returns so the batched path is not run.
                            OnCompleted(count.ToString() + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                            return;
                        }
                        catch (Exception)
                        {
                            // The bulk exception itself is swallowed; only a failing rollback is
                            // logged, and execution then falls through to the batched download.
                            try
                            {
                                transactionProxy.Call(x => x.Rollback());
                            }
                            catch (Exception ex)
                            {
                                logger.Error("Error rolling back transaction", ex);
                            }
                        }
                    }
                }
                // If we reach here, the bulk load failed or is not recommended, so do the "tracking" method
                GetBatchedManufacturers(count, service);
            }
            catch (Exception ex)
            {
                // Errors from the bulk checks or from the batched path end up here; they are
                // reported and then rethrown.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "s", ex);
                throw;
            }
        }

        /// <summary>
        /// Fetches one batch starting after sequenceNumber, saves it, and advances the caller's
        /// sequenceNumber through ref to the highest value in the batch. It returns the batch size,
        /// which is 0 when the server has nothing more; the updated current is used only for the
        /// progress text.
        /// </summary>
        private int Get(int current, int totalCount, ref int sequenceNumber, IManufacturerService service)
        {
            var data = service.GetBatchManufacturerData(sequenceNumber, BatchDownloadSize);
            if (data.Any())
            {
                SaveManufacturers(data);
                // The maximum is used, so the next request starts after the highest sequence
                // number received whatever order the batch arrived in.
                sequenceNumber = data.Max(x => x.SequenceNumber);
                current += data.Count;
                OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "(s)");
            }
            return data.Count;
        }

        private void GetBatchedManufacturers(int count, IManufacturerService service)
        {
            // With no tracking record for Manufacturer, the download starts from sequence number
            // 0.
            IDataUpdateTracking lastSequenceUpdate = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByTypeAndServiceTool("Manufacturer", null)).FirstOrDefault();

            int current = 0, sequenceNumber = lastSequenceUpdate == null ? 0 : lastSequenceUpdate.SequenceNumber;
            // Starts at 1 so the loop body runs at least once.
            int dataCount = 1;
            while (dataCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
            {
                dataCount = Get(current, count, ref sequenceNumber, service);
                current += dataCount;
                // A short batch means the server is exhausted. With a batch size of 100, batches
                // of 100, 100 and 40 give three calls and current 240. With exactly 200, a third
                // call returns 0 and the loop test ends it.
                if (dataCount < BatchDownloadSize) break;
            }

            if (ServiceAccess.ConnectionLost)
            {
                OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"));
                return;
            }

            // Reports the number of rows actually received, which can differ from count.
            OnCompleted(current.ToString() + " " + TranslationDictionary.GetText("SYNC_MANUFACTURER") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
        }

        private void GetBulkManufacturers(IManufacturerService service)
        {
            try
            {
                var data = service.GetBulkManufacturers();
                // A sequence number of -1 means the server cancelled the bulk load. Throwing here
                // makes Start roll back and fall back to batches.
                if (data.SequenceNumber == -1)
                {
                    throw new Exception("Bulk load cancelled by server.");
                }
                // Overwrites any existing file at this fixed path, writing UTF-16 text.
                using (StreamWriter sw = new StreamWriter(@"C:\DSM\BulkLoadFiles\Manufacturers.csv", false, Encoding.Unicode))
                {
                    sw.Write(data.Data);
                    sw.Flush();
                }
                // The import receives the bulk sequence number, so later batched downloads can
                // continue from it.
                Proxy.Current.Factory.CreateProxy<IManufacturerProcess>().Call(x => x.BulkLoadManufacturersFromFile(@"C:\DSM\BulkLoadFiles\Manufacturers.csv", data.SequenceNumber));
            }
            finally
            {
                // Deletes the file whether the write or import succeeded or threw.
                System.IO.File.Delete(@"C:\DSM\BulkLoadFiles\Manufacturers.csv");
            }
        }

        /// <summary>
        /// Saves one batch in a single transaction together with the tracking record. A failure
        /// rolls back the whole batch, including the sequence number.
        /// </summary>
        private void SaveManufacturers(IEnumerable<Manufacturer> manufacturers)
        {
            var transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var manufacturerProxy = Proxy.Current.Factory.CreateProxy<IManufacturerProcess>();
            var dataTrackingProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                // Ends as the sequence number of the last manufacturer iterated, deleted ones
                // included; it would stay 0 for an empty input, but Get calls this only when data
                // exists.
                int sequenceNumber = 0;
                transactionProxy.Call(x => x.BeginTransaction());
                foreach (var manufacturer in manufacturers)
                {
                    if (manufacturer.Deleted)
                    {
                        AddToDeleteQueue(manufacturer);
                    }
                    else
                    {
                        var mfgg = manufacturer;
                        IManufacturer clientManufacturer = manufacturerProxy.Call(x => x.InitializeManufacturer());
                        clientManufacturer.Name = mfgg.Name;
                        clientManufacturer.ServerId = mfgg.ServerId;
                        // Converts between the service and client Status enums by underlying
                        // value, so both must keep the same numeric values.
                        clientManufacturer.Status = (VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status)mfgg.Status;
                        clientManufacturer.Approved = manufacturer.Approved;
                        manufacturerProxy.Call(x => x.AddUpdateManufacturer(clientManufacturer));
                    }
                    sequenceNumber = manufacturer.SequenceNumber;
                }
                IDataUpdateTracking lastSequenceUpdate = dataTrackingProxy.Call(x => x.GetByTypeAndServiceTool("Manufacturer", null)).FirstOrDefault();
                // Creates a tracking record the first time, when none exists for Manufacturer yet.
                lastSequenceUpdate = lastSequenceUpdate ?? dataTrackingProxy.Call(x => x.InitializeDataUpdateTracking());
                lastSequenceUpdate.DataType = "Manufacturer";
                lastSequenceUpdate.SequenceNumber = sequenceNumber;
                dataTrackingProxy.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate));

                transactionProxy.Call(x => x.Commit());
            }
            catch
            {
                // Rolls back so no partial batch or advanced sequence number is kept, then
                // rethrows to the caller.
                transactionProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
