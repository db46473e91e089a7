using System.Collections.Generic;
using System.Linq;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Downloads the tech surveys, including deletions, in batches of batchSize.
    /// </summary>
    internal class SurveyDownloadProcess : SurveyBaseDownloadProcess
    {
        protected override string SyncProcessTranslation { get; set; } = "SYNC_SURVEY";
        protected override string EntityName { get; set; } = "EVNOVIK_Survey";

        public override ProcessTypes ProcessType => ProcessTypes.SurveyDownload;

        /// <summary>
        /// Surveys are translated into the languages of the language download.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.LanguageDownload };

        protected override int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber)
        {
            var surveys = _surveyService.Download<SurveyResult>(new SurveyRequest(batchSize, sequenceNumber)).GetAwaiter().GetResult();
            if (surveys.Entities.Any())
            {
                long maxSeqNum = 0;
                foreach (var survey in surveys.Entities)
                {
                    _repository.AddUpdateDeleteTechSurvey(survey.Code, survey.IsActive, survey.Deleted);
                    maxSeqNum = survey.SequenceNumber;
                }

                SaveSequenceNumber(out sequenceNumber, maxSeqNum);
                DisplayOnProgress(progress + surveys.Entities.Count, totalCount);
            }
            return surveys.Entities.Count;
        }
    }
}
