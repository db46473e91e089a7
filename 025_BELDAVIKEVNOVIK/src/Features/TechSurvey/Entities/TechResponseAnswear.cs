namespace BELDAVIK.EVNOVIK.Features.TechSurvey.Entities
{
    /// <summary>One chosen answer of a response (EVNOVIK_SurveyResponseAnswear), by id when saved and by code when read for upload.</summary>
    public class TechResponseAnswear
    {
        public long PreDefAnswearId { get; set; }
        public long QuestionId { get; set; }
        public string Question { get; set; }
        public string Answear { get; set; }
    }
}
