/*
 * Data contract for a named list entry whose ID is optional.
 */
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class ValueListModel
    {
        [DataMember]
        public long? Id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }
}
