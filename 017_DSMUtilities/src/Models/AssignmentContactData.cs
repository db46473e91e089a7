/*
 * Serializable contact record with phone, email, name and a list of ContactPosition entries; each
 * property is marked as a DataMember.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DSMUtilities.Models
{

    [DataContract]
    public class AssignmentContactData
    {
        [DataMember]
        public string Phone { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public List<ContactPosition> Positions { get; set; }
    }
}
