using System.Linq;
using System.Collections.Generic;
using DSMSync.Events;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Downloads translations of survey questions in batches, resuming after the saved sequence
    /// number.
    /// </summary>
    internal class QuestionLocalizationDownloadProcess : SurveyBaseDownloadProcess
    {
        protected override string SyncProcessTranslation { get; set; } = "SYNC_SURVEYQUESTIONLOCALIZATION";
        protected override string EntityName { get; set; } = "EVNOVIK_SurveyQuestionLocalization";

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SurveyQuestionLocalizationDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // Runs only after questions are downloaded, because each translation refers to a
                // question.
                return new List<ProcessTypes>() { ProcessTypes.SurveyQuestionDownload };
            }
        }

        /// <summary>
        /// progress is passed by value; only the returned count tells the caller how much arrived.
        /// </summary>
        protected override int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber)
        {
            // Blocks until the gateway responds, and rethrows any download error.
            var questionsLocalizations = _surveyService.Download<QuestionLocalizationResult>(new QuestionLocalizationRequest(batchSize, sequenceNumber)).GetAwaiter().GetResult();
            
            if (questionsLocalizations.Entities.Any())
            {
                SaveQuestionLocalizations(questionsLocalizations, ref sequenceNumber);
                //Update progress
                progress += questionsLocalizations.Entities.Count;

                DisplayOnProgress(progress, totalCount);
            }
            return questionsLocalizations.Entities.Count;
        }

        /// <summary>
        /// Writes each translation by language code and then stores the sequence number.
        /// </summary>
        private void SaveQuestionLocalizations(QuestionLocalizationResult questionsLocalizations, ref long sequenceNumber)
        {
            long MaxSeqNum = 0;
            foreach(var questionsLocalization in questionsLocalizations.Entities)
            {
                _repository.AddUpdateQuestionLoc(
                    questionsLocalization.ThreeLetterLanguageCode,
                    questionsLocalization.Description,
                    questionsLocalization.Question
                );
                // Takes the sequence number of the last entity; for entities 3, 4 and 5 the stored
                // value is 5.
                MaxSeqNum = questionsLocalization.SequenceNumber;
            }

            SaveSequenceNumber(out sequenceNumber, MaxSeqNum);
        }
    }
}
