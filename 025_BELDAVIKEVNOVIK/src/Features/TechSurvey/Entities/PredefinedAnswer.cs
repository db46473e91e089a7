namespace BELDAVIK.EVNOVIK.Features.TechSurvey.Entities
{
    /// <summary>A predefined answer of a question (EVNOVIK_SurveyPredefinedAnswear with its localized text).</summary>
    public class PredefinedAnswer
    {
        public long PreDefAnswearId { get; set; }
        public string Code { get; set; }
        public long QuestionId { get; set; }
        public string Description { get; set; }
    }
}
