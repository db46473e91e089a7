/*
 * WCF data contracts for a specification record tied to a device, with an optional server ID and a
 * deletion flag. An extended form adds the device, the date performed, and a report ID and type.
 */
using System;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// KnownType lets a SpecificationExtended instance be serialized wherever a Specification is
    /// declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(SpecificationExtended))]
    public class Specification
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public long DeviceId { get; set; }
        [DataMember]
        public long? ServerId { get; set; }
        [DataMember]
        public string Certificate { get; set; }
        [DataMember]
        public string Source { get; set; }
        [DataMember]
        public string Data { get; set; }
        [DataMember]
        public bool IsDeleted { get; set; }
    }
    [DataContract]
    public class SpecificationExtended : Specification
    {
        [DataMember]
        public Device Device { get; set; }

        [DataMember]
        public DateTime DatePerformed { get; set; } = default(DateTime);

        [DataMember]
        public string ReportId { get; set; } = default(string);

        [DataMember]
        public string ReportType { get; set; } = default(string);
    }
}
