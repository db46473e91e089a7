/*
 * Carries one report value as a data contract, placed by area, group and field (each given as a
 * code and a name), together with the value and a file name.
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
