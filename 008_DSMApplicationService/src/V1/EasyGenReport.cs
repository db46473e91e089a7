/*
 * Holds one tracked report: its session, the decoded result PDF and Excel bytes with their
 * language, and the last keep-alive time, which starts at creation.
 */
using System;

namespace DSMApplication.Service.V1
{
    internal class EasyGenReport
    {
        public EasyGenReport(EasyGenReportSession session)
        {
            Sesssion = session;
            LastKeepAliveTime = DateTime.UtcNow;
        }

        public EasyGenReportSession Sesssion { get; set; }

        public byte[] ResultPdfData { get; set; }

        public byte[] ResultExcelData { get; set; }

        public string ResultLanguage { get; set; }

        public DateTime LastKeepAliveTime { get; set; }
    }
}
