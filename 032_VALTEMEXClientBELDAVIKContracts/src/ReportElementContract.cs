/*
 * Holds one report field, identified by area, group and field code and name, plus its value and
 * file name. Every property is a DataMember, so the data-contract serializer includes all eight.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    [DataContract]
    public class ReportElementContract
    {
        [DataMember]
        public string AreaCode { get; set; }

        [DataMember]
        public string AreaName { get; set; }

        [DataMember]
        public string GroupCode { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public string FieldCode { get; set; }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string FieldValue { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }
}
