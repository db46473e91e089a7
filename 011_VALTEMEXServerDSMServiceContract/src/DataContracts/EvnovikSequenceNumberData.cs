/*
 * Pairs an int sequence number with a customer location number string, so both travel together in
 * one data contract.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class EvnovikSequenceNumberData
    {
        [DataMember]
        public int SequenceNumber
        {
            get;
            set;
        }

        [DataMember]
        public string CustomerLocationNumber
        {
            get;
            set;
        }
    }
}
