using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies
{
    /// <summary>
    /// One page of survey entities as the gateway answers a request.
    /// </summary>
    public abstract class BasicResult<TEntity>
    {
        public List<TEntity> Entities { get; set; } = new List<TEntity>();
    }

    /// <summary>
    /// What every synced survey entity carries: its place in the change sequence and whether it
    /// was deleted.
    /// </summary>
    public abstract class SyncEntity
    {
        public long SequenceNumber { get; set; }

        public bool Deleted { get; set; }
    }

    public class SurveyEntity : SyncEntity
    {
        public string Code { get; set; }

        public bool IsActive { get; set; }
    }

    public class SurveyLocalizationEntity : SyncEntity
    {
        public string ThreeLetterLanguageCode { get; set; }

        public string Description { get; set; }

        /// <summary>The code of the survey.</summary>
        public string Survey { get; set; }
    }

    public class QuestionEntity : SyncEntity
    {
        public string Code { get; set; }

        /// <summary>The code of the survey the question belongs to.</summary>
        public string Survey { get; set; }
    }

    public class QuestionLocalizationEntity : SyncEntity
    {
        public string ThreeLetterLanguageCode { get; set; }

        public string Description { get; set; }

        /// <summary>The code of the question.</summary>
        public string Question { get; set; }
    }

    public class PreDefAnswearEntity : SyncEntity
    {
        public string Code { get; set; }

        /// <summary>The code of the question the answer belongs to.</summary>
        public string Question { get; set; }
    }

    public class PreDefAnswearLocalizationEntity : SyncEntity
    {
        public string ThreeLetterLanguageCode { get; set; }

        public string Description { get; set; }

        /// <summary>The code of the predefined answer.</summary>
        public string Answer { get; set; }
    }

    public class SurveyResult : BasicResult<SurveyEntity> { }

    public class SurveyLocalizationResult : BasicResult<SurveyLocalizationEntity> { }

    public class QuestionResult : BasicResult<QuestionEntity> { }

    public class QuestionLocalizationResult : BasicResult<QuestionLocalizationEntity> { }

    public class PreDefAnswearResult : BasicResult<PreDefAnswearEntity> { }

    public class PreDefAnswearLocalizationResult : BasicResult<PreDefAnswearLocalizationEntity> { }
}
