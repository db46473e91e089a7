/*
 * A named event type with a long sequence number, without the deletion flag that several other
 * lookup contracts carry.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class EventType
    {
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public long SequenceNumber
        {
            get;
            set;
        }
    }
}
