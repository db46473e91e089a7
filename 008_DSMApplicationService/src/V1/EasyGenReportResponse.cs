/*
 * Carries a completed report's result to ReportCompleted subscribers; the service fills it in
 * CompleteReport, and the internal init setters let only this assembly set those fields.
 */
namespace DSMApplication.Service.V1
{
    public class EasyGenReportResponse
    {
        public string ReportId { get; init; }
        public byte[] PdfData { get; init; }

        public byte[] ExcelData { get; init; }

        public bool KeepAliveTerminated { get; init; }
        public string Language { get; init; }
        public bool KeepAliveReceived { get; internal init; }
        public string PrimaryDeviceSerialnumber { get; internal init; }

        public string CustomerId { get; internal init; }
        public string ServiceProviderId { get; internal init;  }
    }
}
