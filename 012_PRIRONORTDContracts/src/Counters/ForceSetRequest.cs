/*
 * Serializable request that names one counter by app, name and scope, and carries the value to set
 * and a reason.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.TD.Contracts.Counters
{
	[DataContract]
	public class ForceSetRequest
	{
		[DataMember]
		public string AppName { get; set; }
		[DataMember]
		public string CounterName { get; set;  }
		[DataMember]
		public bool IsGlobal { get; set;  }
		[DataMember]
		public int CounterValue { get; set;  }
		[DataMember]
		public string Reason { get; set;  }
	}
}
