/*
 * Links a technician number to a file given by name and server id; all three members are virtual,
 * and the class is not marked Serializable.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts {
    [DataContract]
    public class FD_FilesAccessed {
        [DataMember]
        public virtual string FileName {
            get;
            set;
        }

        [DataMember]
        public virtual long ServerId {
            get;
            set;
        }

        [DataMember]
        public virtual string TechnicianNumber {
            get;
            set;
        }
    }
}
