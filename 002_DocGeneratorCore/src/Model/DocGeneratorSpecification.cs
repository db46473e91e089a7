using DocGenerator.Core.Service.ArmService;

namespace DocGenerator.Core.Model
{
    /// <summary>
    /// A specification record offered for selection: the ARM record's data with its report.
    /// </summary>
    public class DocGeneratorSpecification
    {
        public DocGeneratorSpecification(SpecificationExtended spec)
        {
            Data = spec.Data;
            ReportId = spec.ReportId;
            ReportType = spec.ReportType;
            DatePerformed = spec.DatePerformed;
        }

        public string Data { get; set; }

        public string ReportId { get; set; }

        public string ReportType { get; set; }

        public System.DateTime DatePerformed { get; set; }
    }
}
