/*
 * Pairs an order status code with its description, serializable both as a data contract and with
 * [Serializable].
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class SparePartsOrderStatus
    {
        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual string Description { get; set; }
    }
}
