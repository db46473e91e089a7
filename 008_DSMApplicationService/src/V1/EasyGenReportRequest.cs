/*
 * Holds a report request's id, raw Excel bytes, string key-value report data and devices; nothing
 * is initialized, so each member starts null.
 */
using System.Collections.Generic;
using DSMApplication.Service.V1.Models;

namespace DSMApplication.Service.V1
{
    public class EasyGenReportRequest
    {
        public string ReportId { get; set; }
        public byte[] ExcelData { get; set; }
        public IDictionary<string, string> ReportData;
        public IList<Device> Devices;

    }
}
