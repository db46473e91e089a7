/*
 * Pairs a dashboard app name and a relative path with an int sequence number, serialized under
 * these property names.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DashboardAppSequenceNumberInfo
    {
        [DataMember]
        public string DashboardAppName { get; set; }

        [DataMember]
        public string RelativePath { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }
    }
}
