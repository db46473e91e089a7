/*
 * A gender lookup entry with a code, description, int order number and deletion flag, alongside
 * GenderLocalization, which repeats the code and description fields.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class Gender
    {
        [DataMember]
        public string Code
        {
            get;
            set;
        }

        [DataMember]
        public bool Deleted
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public int SequenceNumber
        {
            get;
            set;
        }
    }
}
