/*
 * One contact function with a code, a description, a Deleted flag and a sequence number.
 * ContactChange holds a list of these.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    [Serializable]
    public class ContactFunction
    {
		[DataMember]
		public string Code { get; set; }

		[DataMember]
		public bool Deleted { get; set; }
		
		[DataMember]
		public string Description { get; set; }
		
        [DataMember]
        public int SequenceNumber { get; set; }
    }
}
