using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.Entities
{
    /// <summary>A survey question (EVNOVIK_SurveyQuestion with its localized text) and its predefined answers.</summary>
    public class Question
    {
        public long QuestionId { get; set; }
        public long SurveyId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public List<PredefinedAnswer> PredefinedAnswers { get; set; } = new List<PredefinedAnswer>();
    }
}
