/*
 * A chunk of bulk-load content carried as one string, with an integer MaxId and a sequence number.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    [Serializable]
    public class BulkLoadData
    {
        [DataMember]
        public string Data { get; set; }

        [DataMember]
        public int MaxId { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }
    }
}
