/*
 * Request model carrying a report identifier, Excel bytes, key-value report data and a device
 * list.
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
