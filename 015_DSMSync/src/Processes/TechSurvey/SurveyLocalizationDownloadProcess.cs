using System.Collections.Generic;
using System.Linq;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Downloads the survey translations in batches of batchSize; a deleted translation is removed.
    /// </summary>
    internal class SurveyLocalizationDownloadProcess : SurveyBaseDownloadProcess
    {
        protected override string SyncProcessTranslation { get; set; } = "SYNC_SURVEYLOCALIZATION";
        protected override string EntityName { get; set; } = "EVNOVIK_SurveyLocalization";

        public override ProcessTypes ProcessType => ProcessTypes.SurveyLocalizationDownload;

        /// <summary>
        /// Each translation refers to a survey.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.SurveyDownload };

        protected override int Get(int progress, int totalCount, int batchSize, ref long sequenceNumber)
        {
            var localizations = _surveyService.Download<SurveyLocalizationResult>(new SurveyLocalizationRequest(batchSize, sequenceNumber)).GetAwaiter().GetResult();
            if (localizations.Entities.Any())
            {
                long maxSeqNum = 0;
                foreach (var localization in localizations.Entities)
                {
                    if (localization.Deleted)
                    {
                        _repository.DeleteSurveyLoc(localization.ThreeLetterLanguageCode, localization.Survey);
                    }
                    else
                    {
                        _repository.AddUpdateSurveyLoc(localization.ThreeLetterLanguageCode, localization.Description, localization.Survey);
                    }
                    maxSeqNum = localization.SequenceNumber;
                }

                SaveSequenceNumber(out sequenceNumber, maxSeqNum);
                DisplayOnProgress(progress + localizations.Entities.Count, totalCount);
            }
            return localizations.Entities.Count;
        }
    }
}
