/*
 * Data-contract types describing a contact with phone, email, name and a list of positions, each
 * position being a code and name pair; only members marked DataMember are serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Net.NetworkInformation;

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

    [DataContract]
    public class ContactPosition
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
