using System;

namespace VALTEMEX.Core.ServiceAssignmentSerialization
{
    /// <summary>
    /// The cover page of a service assignment, stored with the assignment as XML; it carries the cover
    /// letter's values under the same names.
    /// </summary>
    public class CoverPage
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string LanguageCode { get; set; }
        public string Notes { get; set; }
        public string Services { get; set; }
        public string Technicians { get; set; }
        public bool IsTechnicianSignatureRequired { get; set; }
        public string TechnicianSignatureImage { get; set; }
        public DateTime? TechnicianSignatureTime { get; set; }
        public bool IsCustomerSignatureRequired { get; set; }
        public string CustomerSignatureImage { get; set; }
        public string CustomerSignatureName { get; set; }
        public DateTime? CustomerSignatureTime { get; set; }
    }
}
