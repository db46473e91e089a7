using System.Linq;
using System.Collections.Generic;
using DSMSync.Events;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Downloads survey questions, including deletions, in batches of batchSize.
    /// </summary>
    internal class QuestionDownloadProcess : SurveyBaseDownloadProcess
    {
        protected override string SyncProcessTranslation { get; set; } = "SYNC_SURVEYQUESTION";
        protected override string EntityName { get; set; } = "EVNOVIK_SurveyQuestion";

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SurveyQuestionDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // Runs only after surveys and their translations are downloaded, because each
                // question refers to a survey.
                return new List<ProcessTypes>() { ProcessTypes.SurveyDownload, ProcessTypes.SurveyLocalizationDownload };
            }
        }

        /// <summary>
        /// Returns this batch's count; the caller must add it to its own progress.
        /// </summary>
        protected override int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber)
        {
            var questions = _surveyService.Download<QuestionResult>(new QuestionRequest(batchSize, sequenceNumber)).GetAwaiter().GetResult();

            if (questions.Entities.Any())
            {
                SaveQuestions(questions, ref sequenceNumber);

                //Update progress
                progress += questions.Entities.Count;

                DisplayOnProgress(progress, totalCount);
            }
            return questions.Entities.Count;
        }

        /// <summary>
        /// Adds, updates or deletes each question according to its Deleted flag, then saves the
        /// sequence number.
        /// </summary>
        private void SaveQuestions(QuestionResult questions, ref long sequenceNumber)
        {
            long MaxSeqNum = 0;
            foreach(var question in questions.Entities)
            {
                _repository.AddUpdateDeleteQuestion(question.Code, question.Survey, question.Deleted);
                // Keeps the sequence number of the last entity; for 10, 11 and 12 the stored value
                // is 12.
                MaxSeqNum = question.SequenceNumber;
            }

            SaveSequenceNumber(out sequenceNumber, MaxSeqNum);
        }
    }
}
