/*
 * An instrument type lookup entry with a code, an int order number and a deletion flag, the base
 * entry beside InstrumentTypeLocalization.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class InstrumentType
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
        public int SequenceNumber
        {
            get;
            set;
        }
    }
}
