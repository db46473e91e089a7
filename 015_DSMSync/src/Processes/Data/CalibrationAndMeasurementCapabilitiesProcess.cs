/*
 * Downloads calibration and measurement capability records in batches through a negotiable
 * download base, asking for each provider's records past the sequence numbers held locally.
 * CallWebService turns the local sequence entries into request items. ProcessReceivedData
 * decompresses each reply, advances the matching sequence entries to the highest number returned,
 * then hands the records to SaveCmcValues. SaveCmcValues converts and saves them through a client
 * process proxy, records tracking data for the touched entries and reports progress. The sequence
 * entries are changed in place, so the caller's list carries the advanced numbers.
 */
using VALTEMEX.Data.Core;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    public class CalibrationAndMeasurementCapabilitiesProcess : NegotiableDataDownloadProcess<ICalibrationAndMeasurementCapabilitiesService, CompressedMessage<IEnumerable<CalibrationAndMeasurementCapability>>>
    {
        public CalibrationAndMeasurementCapabilitiesProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize) : 
            base(startBatchSize,maxNegotiationAttempts,saveItemInLocalDbTransactionSize, ServiceLifeStyle.Reuse)
        {
        }

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.CalibrationAndMeasurementCapabilitiesDownload; }
        }

        protected override bool CollectSequenceNumberForMultipleTerritories
        {
            get { return true; }
        }

        protected override bool ManageUpdatedDatabaseFlag
        {
            get { return false; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.ConfigurationDownload}; }
        }

        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.CalibrationAndMeasurementCapabilities; }
        }

        protected override bool VerifyCountOnStart
        {
            get { return false; }
        }

        protected override CompressedMessage<IEnumerable<CalibrationAndMeasurementCapability>> CallWebService(ICalibrationAndMeasurementCapabilitiesService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Each local sequence entry becomes one request item carrying its provider, territory
            // and last sequence number, sent together with the batch size to download.
            return service.GetCmcBatchForDownload(
                sequenceNumbers.Select(x => new ServiceTerritoryProviderContract
                {
                    ProviderNumber = x.ServiceProviderId,
                    SequenceNumber = x.SequenceNumber,
                    Territory = x.ServiceTerritory
                })
                , batchSizeToDownload
                );
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<CalibrationAndMeasurementCapability>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // The reply is decompressed and materialised once, so it can be checked, grouped and
            // counted without decompressing again; an empty batch returns false and saves nothing.
            var cmcs = serviceResponse.DecompressData().ToList();
            if (!cmcs.Any())
                return false;
            //get the highest sequence number returned in response seqence data and set it
            var highestSequenceNumbersPerServiceProvider = cmcs.GroupBy(cmc => cmc.ServiceProviderNumber, 
                cmc => new { cmc.ServiceProviderNumber, cmc.SequenceNumber })
                .Select(g => new { grp = g, highestSequence = new
                { ServiceProviderNumber = g.Key, MaxSequenceNumber = g.Max(x => x.SequenceNumber) }, });
            // Provider numbers are compared upper-cased, and the null filter drops batch providers
            // with no local entry, so this acts as an inner join. Only entries below the batch
            // maximum are chosen: P1 held at 100 with a batch maximum of 110 moves to 110, while
            // an entry already at 120 stays.
            var sequencesToUpdate = (from toupdate in highestSequenceNumbersPerServiceProvider
                join seq in sequenceNumbers on toupdate.highestSequence.ServiceProviderNumber.ToUpperInvariant() 
                equals seq.ServiceProviderId.ToUpperInvariant()
                    into gj
                from joined in gj.DefaultIfEmpty()
                where joined != null 
                      && joined.SequenceNumber < toupdate.highestSequence.MaxSequenceNumber
                select new { MatchedData = joined, HighestSequenceNumber = toupdate.highestSequence.MaxSequenceNumber });
            // ToList runs the query before any entry is changed, so the comparison above sees the
            // old numbers.
            sequencesToUpdate.ToList().ForEach(x => x.MatchedData.SequenceNumber = x.HighestSequenceNumber);

            // Saving comes after the advance, so the tracking data written in SaveCmcValues
            // carries the new sequence numbers.
            SaveCmcValues(cmcs,ref progress, totalNumberOfItemsToDownload,sequenceNumbers);
            
            return true;
        }

        /// <summary>
        /// Saves one decompressed batch, then passes on the sequence entries of the providers
        /// present in it and adds the batch size to the running progress.
        /// </summary>
        private void SaveCmcValues(IList<CalibrationAndMeasurementCapability> cmcs, ref int progress, int totalNumberOfItemsToDownload,IList<SequenceNumberData> sequenceNumbers)
        {
            var processUtil = Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICalibrationAndMeasurementCapabilitiesProcess>();

            //convert to VALTEMEX.Client model
            var convertedCmcList = cmcs.Select(x => new CalibrationAndMeasurementCapabilityContract
            {
                ServiceProviderNumber = x.ServiceProviderNumber,
                Deleted = x.Deleted,
                InterpolationUnitOfMeasure1 = x.InterpolationUnitOfMeasure1,
                InterpolationUnitOfMeasure2 = x.InterpolationUnitOfMeasure2,
                InterpolationValue1 = x.InterpolationValue1,
                InterpolationValue2 = x.InterpolationValue2,
                LinearInterceptUnitOfMeasure = x.LinearInterceptUnitOfMeasure,
                LinearInterceptValue = x.LinearInterceptValue,
                LinearSlopeValue = x.LinearSlopeValue,
                ServerCmcId = x.CmcId,
                StepUnitOfMeasure = x.StepUnitOfMeasure,
                StepValue = x.StepValue,
                Substitution = x.Substitution,
                TestLoadLessThanOrEqualValue = x.TestLoadLessThanOrEqualValue,
                TestLoadMoreThanValue = x.TestLoadMoreThanValue,
                UnitOfMeasureLessThanOrEqual = x.UnitOfMeasureLessThanOrEqual,
                UnitOfMeasureMoreThan = x.UnitOfMeasureMoreThan,
                WeightSetType = x.WeightSetType,
                WeightSetClass = x.WeightSetClass
            });
            //save
            processUtil.Call(x => x.SaveUpdateCmcs(convertedCmcList));

            //update sequence numbers for each of the CMCs in this data set            
            var sequencesToUpdate = from sequence in sequenceNumbers
                                    join cmc in cmcs
                                        on sequence.ServiceProviderId.ToUpperInvariant() equals
                                            cmc.ServiceProviderNumber.ToUpperInvariant()
                                    select sequence;


            // Only entries whose provider number matches, ignoring case, a record in this batch
            // are passed; entries for other providers are not.
            UpdateDataTrackingData(sequencesToUpdate, null);
            progress += cmcs.Count;
            // progress is passed by ref, so the caller sees the new total; e.g. 200 done plus a
            // batch of 50 reports 250 of totalNumberOfItemsToDownload.
            RaiseOnProgress(progress, totalNumberOfItemsToDownload);
        }
    }
}
