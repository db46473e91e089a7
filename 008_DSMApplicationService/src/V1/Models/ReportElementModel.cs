/*
 * Plain data contract for one report field: its area, group and field are each given by code and
 * name, along with the field value and a file name. It has no logic, and every member starts null.
 */
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class ReportElementModel
    {
        [DataMember]
        public string AreaCode { get; set; }
        [DataMember]
        public string AreaName { get; set; }
        [DataMember]
        public string FieldCode { get; set; }
        [DataMember]
        public string FieldName { get; set; }
        [DataMember]
        public string FieldValue { get; set; }
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string GroupCode { get; set; }
        [DataMember]
        public string GroupName { get; set; }

        public ReportElementModel() { }
    }
}
