/*
 * Serializable position entry pairing a Code with a display Name, both marked as DataMembers.
 */
using System.Runtime.Serialization;

namespace DSMUtilities.Models
{
    [DataContract]
    public class ContactPosition
    {
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Name { get; set; }
    }
}
