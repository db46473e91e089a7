using DSMApplication.Service.V1.Models;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Contract
{
    /// <summary>
    /// The wire name is CreateReportRequest rather than the class name, so clients serialize
    /// against that name. Renaming the contract would break them.
    /// </summary>
    [DataContract(Name = "CreateReportRequest", Namespace = DataContracts.Namespaces.Data.V1)]
    public class ReportData
    {
        [DataMember]
        public string Template { get; set; }

        [DataMember]
        public IDictionary<string, string> Placeholders { get; set; }

        [DataMember]
        public IList<Device> Devices { get; set; }

        /// <summary>
        /// Identifies which entry of Devices the report is primarily about.
        /// </summary>
        [DataMember]
        public long PrimaryDeviceId { get; set; }

        /// <summary>
        /// Type of the report ("Email", "Raptor"...), used by output handlers
        /// </summary>
        [DataMember]
        public string ReportType { get; set; }

        /// <summary>
        /// Optional title that may be used by output handlers (For example on the email title)
        /// </summary>
        [DataMember]
        public string ReportTitle { get; set; }

        /// <summary>
        /// Id of the service provider
        /// </summary>
        [DataMember]
        public string ServiceProviderId { get; set; }
    }
}
