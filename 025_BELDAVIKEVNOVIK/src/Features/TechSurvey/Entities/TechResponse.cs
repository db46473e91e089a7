/*
 * A plain holder for one survey response and the answers chosen in it. Responses starts as an
 * empty list, so answers can be added without a null check. AnswearedAt stays null until something
 * sets it.
 */
using System;
using System.Collections.Generic;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey.Entities
{
    /// <summary>A technician's answers to one survey for one assignment (EVNOVIK_SurveyResponse).</summary>
    public class TechResponse
    {
        public long ResponseId { get; set; }
        public long SurveyId { get; set; }
        public string Survey { get; set; }
        public string TechNumber { get; set; }
        public string CSAAssignmentIdentifier { get; set; }
        public string SalesOrgCode { get; set; }
        public bool IsUploaded { get; set; }
        public DateTime? AnswearedAt { get; set; }
        public List<TechResponseAnswear> Responses { get; set; } = new List<TechResponseAnswear>();
    }
}
