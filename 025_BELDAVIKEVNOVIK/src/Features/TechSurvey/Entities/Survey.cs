using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.Entities
{
    /// <summary>A technician survey (EVNOVIK_Survey with its localized description) and its questions.</summary>
    public class Survey
    {
        public long SurveyId { get; set; }
        public string SurveyCode { get; set; }
        public bool IsActive { get; set; }
        public string Description { get; set; }
        public List<Question> Questions { get; set; }
    }
}
