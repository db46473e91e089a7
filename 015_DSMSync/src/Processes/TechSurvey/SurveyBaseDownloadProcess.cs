using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.EVNOVIK.Features.TechSurvey;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Processes.Data;
using Microsoft.Practices.ServiceLocation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using DSMUtilities;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Base for the tech survey downloads: pages through one survey entity set from the gateway,
    /// starting after the sequence number kept in the data update tracking under EntityName, until
    /// a page comes back smaller than the batch size.
    /// </summary>
    internal abstract class SurveyBaseDownloadProcess : DataProcessBase
    {
        /// <summary>
        /// Resolved when a download runs, so the controllers can create the process before the
        /// container holds the survey components.
        /// </summary>
        protected ISurveyService _surveyService => ServiceLocator.Current.GetInstance<ISurveyService>();

        protected ITechSurveyRepository _repository => ServiceLocator.Current.GetInstance<ITechSurveyRepository>();

        /// <summary>
        /// Translation key of the entity set, e.g. "SYNC_SURVEYQUESTION".
        /// </summary>
        protected abstract string SyncProcessTranslation { get; set; }

        /// <summary>
        /// Local table name; the data update tracking keeps the sequence number under it.
        /// </summary>
        protected abstract string EntityName { get; set; }

        public override string MessageKey => TranslationDictionary.GetText(SyncProcessTranslation) + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

        /// <summary>
        /// Downloads and saves one page; returns the number of entities in it.
        /// </summary>
        protected abstract int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber);

        public override void Start(int count)
        {
            OnStarted(TranslationDictionary.GetText("SYNC_STARTING") + " " + MessageKey);
            try
            {
                var batchSize = DSMUtilities.Utilities.ConfigurationData.BatchDownloadSize;
                long sequenceNumber = GetSequenceNumber();
                int progress = 0;
                int received;
                do
                {
                    received = Get(progress, count, batchSize, ref sequenceNumber);
                    progress += received;
                }
                while (received > 0 && received >= batchSize);

                UpdatedDatabase = progress > 0;
                OnCompleted(MessageKey, progress > 0);
            }
            catch (Exception e)
            {
                Logger.Error($"Error in {EntityName} download", e);
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + MessageKey, e);
            }
        }

        protected void DisplayOnProgress(int progress, int totalCount)
        {
            OnProgress(progress, Math.Max(progress, totalCount), MessageKey);
        }

        /// <summary>
        /// Stores the highest sequence number received and continues from it.
        /// </summary>
        protected void SaveSequenceNumber(out long sequenceNumber, long maxSequenceNumber)
        {
            var tracking = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
            var dataUpdateTracking = tracking.Call(x => x.GetByType(EntityName)).FirstOrDefault()
                                     ?? tracking.Call(x => x.InitializeDataUpdateTracking());
            dataUpdateTracking.DataType = EntityName;
            dataUpdateTracking.SequenceNumber = (int)maxSequenceNumber;
            tracking.Call(x => x.SaveDataUpdateTracking(dataUpdateTracking, true));
            sequenceNumber = maxSequenceNumber;
        }

        private long GetSequenceNumber()
        {
            var dataUpdateTracking = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>()
                .Call(x => x.GetByType(EntityName)).FirstOrDefault();
            return dataUpdateTracking?.SequenceNumber ?? 0;
        }
    }
}
