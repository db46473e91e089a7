using System.Linq;
using System.Collections.Generic;
using DSMSync.Events;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Downloads translations of predefined survey answers in batches of batchSize, resuming after
    /// the saved sequence number.
    /// </summary>
    internal class AnswearLocalizationDownloadProcess : SurveyBaseDownloadProcess
    {
        protected override string SyncProcessTranslation { get; set; } = "SYNC_SURVEYANSWEARLOCALIZATION";
        protected override string EntityName { get; set; } = "EVNOVIK_SurveyPredefinedAnswearLocalization";

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SurveyAnswearLocalizationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // Runs only after answers are downloaded, because each translation refers to an
                // answer.
                return new List<ProcessTypes>() { ProcessTypes.SurveyAnswearDownload};
            }
        }


        /// <summary>
        /// progress is passed by value, so the caller has to add the returned count to its own
        /// total.
        /// </summary>
        protected override int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber)
        {
            // Blocks the calling thread until the gateway responds, and rethrows any download
            // error here.
            var answearLocalizations = _surveyService.Download<PreDefAnswearLocalizationResult>(new PreDefAnswearLocalizationRequest(batchSize, sequenceNumber)).GetAwaiter().GetResult();

            if (answearLocalizations.Entities.Any())
            {
                SaveAnswearsLocalizations(answearLocalizations, ref sequenceNumber);

                //Update progress
                progress += answearLocalizations.Entities.Count;

                DisplayOnProgress(progress, totalCount);
            }
            // Returns the number of entities in this batch, which is zero when none arrived.
            return answearLocalizations.Entities.Count;
        }

        /// <summary>
        /// Writes a batch of translations and moves the sequence number on.
        /// </summary>
        private void SaveAnswearsLocalizations(PreDefAnswearLocalizationResult answearLocalizations, ref long sequenceNumber)
        {
            long MaxSeqNum = 0;
            foreach(var answearLocalization in answearLocalizations.Entities)
            {
                _repository.AddUpdatePredefAnswearLoc(
                    answearLocalization.ThreeLetterLanguageCode,
                    answearLocalization.Description,
                    answearLocalization.Answer
                );
                // Keeps the sequence number of the last entity handled; for a batch numbered 40,
                // 41 and 42 it ends as 42.
                MaxSeqNum = answearLocalization.SequenceNumber;
            }

            SaveSequenceNumber(out sequenceNumber, MaxSeqNum);
        }
    }
}
