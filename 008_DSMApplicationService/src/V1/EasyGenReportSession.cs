/*
 * Describes a report request: its identifiers, Excel template, placeholder values, devices and the
 * state flags the service updates. PrimaryDevice finds the device whose Id equals PrimaryDeviceId,
 * giving null when none matches and throwing when several do.
 */
using DSMApplication.Service.V1.Models;
using System.Collections.Generic;
using System.Linq;

namespace DSMApplication.Service.V1
{
    public class EasyGenReportSession
    {
        public string ReportId { get; init; }

        public string ReportType { get; init; }

        public string ReportTitle { get; init; }

        public byte[] ExcelData { get; init; }

        public IDictionary<string, string> ReportData { get; init; }

        public IList<Device> Devices { get; init; }

        public long PrimaryDeviceId { get; init; }

        public Device PrimaryDevice => Devices.SingleOrDefault((d) => d.Id == PrimaryDeviceId);

        public bool IsReconnection { get; init; }

        public bool KeepAliveReceived { get; internal set; }

        public bool IsTerminated { get; set; }

        public string ServiceProviderId { get; init; }


    }
}
