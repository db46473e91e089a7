/*
 * Downloads entities in negotiated batches, tracking progress per customer location by sequence
 * numbers stored through a tracking process. StartDownloading reads the stored sequence numbers,
 * filtered by location if SetLocationNumbersToFilter was called beforehand, and passes
 * ProcessWebServiceRequest a download callback plus a response handler. The handler gets the
 * sequence numbers and the progress counter by reference, so a subclass can advance both between
 * batches. Afterwards the process reports either a lost connection or completion with the final
 * progress count, and on any exception it raises an error and rethrows. Subclasses gather advanced
 * sequence numbers with AddEvnovikDataUpdateTrackingDataToList and persist them with
 * UpdateDataTrackingData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using DSMApplication.Service.Utilities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

using DSMUtilities;

namespace DSMSync
{
    public abstract class NegotiableEvnovikDataDownloadProcess<TServiceContractType, TServiceReturnedType> : NegotiableDataDownloadBaseProcess<TServiceContractType, TServiceReturnedType>
        where TServiceContractType : IServiceContractBase
    {
        #region Fields

        protected readonly IEvnovikDataUpdateTrackingProcess dataUpdateTrackingProcess;

        /// <summary>
        /// Null or empty means GetSequenceNumber keeps every location; it must be set before
        /// StartDownloading to take effect.
        /// </summary>
        protected IList<string> LocationNumbersToFilter;

        #endregion Fields

        #region Constructors

        protected NegotiableEvnovikDataDownloadProcess(
            int startBatchSize,
            int maxNegotiationAttempts,
            int saveItemInLocalDbTransactionSize,
            string technicianNumber,
            bool shouldFilterDivisions,
            bool addMissingEntities,
            ServiceLifeStyle serviceLifeStyle = ServiceLifeStyle.Reuse)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, serviceLifeStyle)
        {
            // Resolved once per instance; every read, initialization and save of tracking rows in
            // this class goes through it.
            dataUpdateTrackingProcess = Proxy.Current.Get<IEvnovikDataUpdateTrackingProcess>();
            TechnicianNumber = technicianNumber;
            ShouldFilterDivisions = shouldFilterDivisions;
            AddMissingEntities = addMissingEntities;
        }

        #endregion Constructors

        #region Properties

        protected abstract EntityType EntityType { get; }

        /// <summary>
        /// When true, new or advanced tracking entries get the current local time.
        /// </summary>
        protected virtual bool UpdateDataTrackingTimeStamp
        { get { return false; } }

        protected string TechnicianNumber { get; }

        protected bool ShouldFilterDivisions { get; }

        protected bool AddMissingEntities { get; }

        #endregion Properties

        #region Methods

        public void SetLocationNumbersToFilter(List<string> numbers)
        {
            this.LocationNumbersToFilter = numbers;
        }

        public virtual IList<EvnovikSequenceNumberData> GetSequenceNumber()
        {
            // Keeps a row only if there is no filter or the filter contains its location, e.g.
            // filter ["A"] over rows for A and B yields only A's pair.
            return dataUpdateTrackingProcess.GetByType(DataTypeName)
                .Where(dut => LocationNumbersToFilter == null || LocationNumbersToFilter.Count == 0 || LocationNumbersToFilter.Contains(dut.CustomerLocationNumber))
                .Select(x => new EvnovikSequenceNumberData { SequenceNumber = x.SequenceNumber, CustomerLocationNumber = x.CustomerLocationNumber })
                .ToList();
        }

        protected override void StartDownloading(int count)
        {
            var service = GetService();
            try
            {
                // Both lambdas capture this local, so when ProcessReceivedData replaces it through
                // ref, the next CallWebService call sends the updated sequence numbers.
                var sequenceNumbers = GetSequenceNumber();
                // Advanced only by ProcessReceivedData through ref; its final value is the count
                // reported on completion.
                int progress = 0;
                ProcessWebServiceRequest(
                    (batchSizeToDownload) => { return CallWebService(service, sequenceNumbers, batchSizeToDownload); },
                    serviceResponse => ProcessReceivedData(serviceResponse, ref sequenceNumbers, ref progress, count));

                if (ServiceAccess.ConnectionLost)
                {
                    RaiseOnConnectionLost();
                }
                else
                {
                    RaiseOnComplete(progress);
                }
            }
            catch (Exception exception)
            {
                RaiseOnError(exception);
                // Rethrown after the Error event so the caller also sees the failure.
                throw;
            }
        }

        protected abstract TServiceReturnedType CallWebService(TServiceContractType service, IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload);

        protected abstract bool ProcessReceivedData(TServiceReturnedType serviceResponse, ref IList<EvnovikSequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload);

        /// <summary>
        /// Logs an error listing every sequence-number pair when fewer items than expected arrived,
        /// an info line when the counts match, and nothing when more arrived; e.g. 3 of 5 gives the
        /// error.
        /// </summary>
        protected void LogEmptyResult(IList<EvnovikSequenceNumberData> sequenceNumbers, int actualCount, int expectedEntitiesCount)
        {
            var sb = new StringBuilder();
            if (actualCount < expectedEntitiesCount)
            {
                // ToList forces the Select to run, so AppendFormat is applied to each pair.
                sequenceNumbers.Select(sn => sb.AppendFormat("CustomerLocationNumber: {0}, SequenceNumber {1}; ", sn.CustomerLocationNumber, sn.SequenceNumber)).ToList();
                Logger.ErrorFormat("For entity type '{0}' we got empty result after dowloading {1} entities, altough we expected {2} entities. Sequence numbers: {3}", EntityType, actualCount, expectedEntitiesCount, sb.ToString());
            }
            else if (actualCount == expectedEntitiesCount)
            {
                if (expectedEntitiesCount == 0)
                {
                    Logger.InfoFormat("For entity type '{0}' we did not have any entities to download", EntityType, actualCount, expectedEntitiesCount);
                }
                else
                {
                    Logger.InfoFormat("For entity type '{0}' we got all {1} of {2} entities", EntityType, actualCount, expectedEntitiesCount);
                }
            }
        }

        protected void UpdateDataTrackingData(IList<IEvnovikDataUpdateTracking> dataUpdateTracking)
        {
            // Persists the whole collected list in one call.
            dataUpdateTrackingProcess.SaveDataUpdateTracking(dataUpdateTracking);
        }

        protected void AddEvnovikDataUpdateTrackingDataToList(List<IEvnovikDataUpdateTracking> trackingDataList, int sequenceNumber, string customerLocationNumber, string dateType = null)
        {
            // An empty or null data type falls back to this process's DataTypeName.
            if (string.IsNullOrEmpty(dateType))
            {
                dateType = this.DataTypeName;
            }

            // Keeps at most one entry per data type and location, so repeated calls for one
            // location update a single entry.
            var item = trackingDataList.FirstOrDefault(x => x.DataType == dateType && x.CustomerLocationNumber == customerLocationNumber);
            if (item == null)
            {
                var dataUpateData = dataUpdateTrackingProcess.InitializeEvnovikDataUpdateTracking();
                dataUpateData.SequenceNumber = sequenceNumber;
                dataUpateData.CustomerLocationNumber = customerLocationNumber;
                dataUpateData.DataType = dateType;

                if (UpdateDataTrackingTimeStamp)
                {
                    dataUpateData.TimeStamp = DateTime.Now;
                }
                trackingDataList.Add(dataUpateData);
            }
            else if (sequenceNumber > item.SequenceNumber)
            {
                item.SequenceNumber = sequenceNumber;
                if (UpdateDataTrackingTimeStamp)
                {
                    item.TimeStamp = DateTime.Now;
                }
            }
        }

        #endregion Methods
    }
}
