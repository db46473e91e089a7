/*
 * Carries a checksum string with a file's server id, the same pair of values that FD_File holds as
 * CheckSum and ServerId.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts {
    [Serializable, DataContract]
    public class FD_FileToCompare {
        [DataMember]
        public string ChecksumToCompare {
            get;
            set;
        }

        [DataMember]
        public long ServerId {
            get;
            set;
        }
    }

}
