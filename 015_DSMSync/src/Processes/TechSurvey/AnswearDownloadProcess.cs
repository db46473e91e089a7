using System.Linq;
using System.Collections.Generic;
using System;
using DSMSync.Events;
using DSMSync.Entities;
using BELDAVIK.EVNOVIK;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Downloads predefined survey answers, including deletions, in batches of batchSize.
    /// </summary>
    internal class AnswearDownloadProcess : SurveyBaseDownloadProcess
    {
        protected override string SyncProcessTranslation { get; set; } = "SYNC_SURVEYANSWEAR";
        protected override string EntityName { get; set; } = "EVNOVIK_SurveyPredefinedAnswear";

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SurveyAnswearDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // Runs only after questions and their translations are downloaded, because each
                // answer refers to a question.
                return new List<ProcessTypes>() { ProcessTypes.SurveyQuestionDownload , ProcessTypes.SurveyQuestionLocalizationDownload };
            }
        }

        /// <summary>
        /// Returns the batch size that was received; progress is a copy, so the caller keeps the
        /// running total.
        /// </summary>
        protected override int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber)
        {
            try
            {

                // Blocks until the gateway responds, and any download exception reaches the
                // caller.
                var answears = _surveyService.Download<PreDefAnswearResult>(new PreDefAnswearRequest(batchSize, sequenceNumber)).GetAwaiter().GetResult();

                if (answears.Entities.Any())
                {
                    SaveAnswears(answears, ref sequenceNumber);

                    //Update progress
                    progress += answears.Entities.Count;

                    DisplayOnProgress(progress, totalCount);
                }
                return answears.Entities.Count;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds, updates or deletes each answer according to its Deleted flag, then stores the new
        /// sequence number.
        /// </summary>
        private void SaveAnswears(PreDefAnswearResult answears, ref long sequenceNumber)
        {
            long MaxSeqNum = 0;
            foreach(var answear in answears.Entities)
            {
                _repository.AddUpdateDeletePreDefAnswear(answear.Code, answear.Question, answear.Deleted);
                // Keeps the sequence number of the last entity in the batch; for 7, 8 and 9 the
                // next request starts from 9.
                MaxSeqNum = answear.SequenceNumber;
            }

            SaveSequenceNumber(out sequenceNumber, MaxSeqNum);
        }
    }
}
