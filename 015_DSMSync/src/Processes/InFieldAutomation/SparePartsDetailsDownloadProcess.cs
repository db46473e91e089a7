/*
 * Downloads the spare parts held in the current user's location and mirrors them, with their
 * serial numbers, into the local store. Start makes a single Get call. Get asks the service for
 * the location list by DSM user name, decompresses it and passes it to SaveSparePartDetails.
 * SaveSparePartDetails writes every part and its serial numbers in one transaction and updates the
 * SparePartDetail tracking record. Progress goes out through OnStarted and OnProgress, then
 * OnCompleted, or OnError if the connection was lost or an exception escaped.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.InFieldAutomation
{
    internal class SparePartsDetailsDownloadProcess : DataProcessBase
    {
        private int _sparePartBatchSize = 1000;
        public SparePartsDetailsDownloadProcess()
            :base(ServiceLifeStyle.NoCache)
        {
        }

        public override string MessageKey => TranslationDictionary.GetText("SYNC_SPAREPARTDETAIL") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.SparePartDetailsDownload;

        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
                                                                      {
                                                                          ProcessTypes.SparePartDownload,
                                                                      };

        public override void Start(int count)
        {
            // The count passed in is overwritten with zero, so nothing exits early on an empty
            // count, and progress is reported against a total of 0, for example 250/0.
            count = 0;
            // Set before any data arrives, so the process reports a database update even when the
            // service returns nothing.
            UpdatedDatabase = true;
            OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SPAREPARTDETAIL") + "(s)");
            var service = InitializeServiceClient<IInFieldAutomationService>();
            try
            {
                var lastUpdateRecord = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(
                    x => x.GetByTypeAndServiceTool(SyncProcess.SparePartDetail.ToString(), null)).FirstOrDefault();

                var current = 0;
                var batchDownload = 1;
                // Starts from the stored tracking value, or 0 when no record exists. Only one Get
                // call follows, and its request carries neither this value nor a batch size.
                var sequenceNumber = lastUpdateRecord?.SequenceNumber ?? 0;

                batchDownload = Get(current, count, ref sequenceNumber, service);
                current += batchDownload;
                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null);
                }
                else
                {
                    OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_SPAREPARTDETAIL") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                }
            }
            catch (Exception error)
            {
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_SPAREPARTDETAIL") + "s", error);
                throw;
            }
        }

        private int Get(int current, int totalCount, ref int sequenceNumber, IInFieldAutomationService service)
        {
            var result = service.GetSparePartsInLocation(DSMUtilities.Utilities.GetDsmUserName());
            // A null response, or null decompressed data, gives 0 downloaded items and saves
            // nothing.
            if (result?.DecompressData() != null)
            {
                var sparePartsInLocation = result.DecompressData().ToList();
                if (sparePartsInLocation.Any())
                {
                    SaveSparePartDetails(sparePartsInLocation);
                    sequenceNumber = (int) sparePartsInLocation.Max(x => x.SequenceNumber);
                    current += sparePartsInLocation.Count;
                    OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_SPAREPARTDETAIL") + "(s)");
                }

                return sparePartsInLocation.Count;
            }

            return 0;
        }

        private void SaveSparePartDetails(IEnumerable<SparePartInLocation> sparePartsInLocation)
        {
            IDataUpdateTracking lastSequenceUpdate;

            var transProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            var sparePartProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartProcess>();
            var serialNumberProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartSerialNumberProcess>();
            var updateProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            try
            {
                var maxSequenceNumber = 0L;
                transProxy.Call(x => x.BeginTransaction());
                foreach (var sp in sparePartsInLocation)
                {
                    // Leading zeros are stripped, and the trimmed value is used for every call
                    // below; for example "000123" becomes "123".
                    var partNumber = sp.PartNumber.TrimStart('0');
                    // decimal.ToInt32 drops the fractional part of the quantity, so 2.7 becomes 2.
                    // A quantity outside the int range throws OverflowException, which rolls the
                    // transaction back.
                    sparePartProcess.Call(x => x.AddSparePartsInformationInLocation(partNumber,
                                                                                    decimal.ToInt32(sp.Quantity),
                                                                                    sp.BaseUoM,
                                                                                    sp.IsRecommendedCarry));


                    // The existing serial numbers act as a to-delete list. Each one matched by an
                    // incoming serial is taken off it below, and whatever remains afterwards is
                    // removed from the store.
                    var existingSerialNumbers =
                        serialNumberProxy.Call(y => y.GetAllSerialNumbersForSparePart(partNumber));

                    sp.SerialNumbers.ForEach(z =>
                                             {
                                                 // Takes the first existing entry with the same
                                                 // serial number off the to-delete list. The incoming
                                                 // serial is then added or updated whether or not it
                                                 // already existed.
                                                 existingSerialNumbers.Remove(
                                                     existingSerialNumbers.FirstOrDefault(
                                                         x => x.SerialNumber == z.SerialNumber));

                                                 var procedurParams =
                                                     new Tuple<string, string>(partNumber, z.SerialNumber);
                                                 serialNumberProxy.Call(g => g.AddUpdateSparePartSerialNumberDownload(procedurParams));
                                             });

                    if (existingSerialNumbers.Count > 0)
                    {
                        serialNumberProxy.Call(x => x.RemoveSerialNumbers(existingSerialNumbers.ToList()));
                    }

                    // Ends as the SequenceNumber of the last part, in enumeration order, that has
                    // a positive one; this is not always the largest, so 5, 9, 7 gives 7.
                    if (sp.SequenceNumber > 0)
                        maxSequenceNumber = sp.SequenceNumber;
                }
                lastSequenceUpdate = updateProcess.Call(x => x.GetByTypeAndServiceTool(SyncProcess.SparePartDetail.ToString(), null)).FirstOrDefault();
                lastSequenceUpdate = lastSequenceUpdate ?? updateProcess.Call(x => x.InitializeDataUpdateTracking());

                lastSequenceUpdate.DataType = SyncProcess.SparePartDetail.ToString();
                lastSequenceUpdate.SequenceNumber = (int) maxSequenceNumber;
                
                // The tracking record is saved only when some part had a positive sequence number.
                // Otherwise the loaded or newly initialized record is changed but never stored.
                if (maxSequenceNumber > 0)
                    updateProcess.Call(x => x.SaveDataUpdateTracking(lastSequenceUpdate, true));

                transProxy.Call(x => x.Commit());
            }
            catch
            {
                // Parts, serial numbers and the tracking record share one transaction, so any
                // failure undoes all of them before the exception is rethrown.
                transProxy.Call(x => x.Rollback());
                throw;
            }
        }
    }
}
