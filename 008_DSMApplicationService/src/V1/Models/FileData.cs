/*
 * Data contract holding three path strings: a service tool, a local directory and a server path.
 */
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models {
	[DataContract]
	public class FileData {

		[DataMember]
		public string ServiceTool { get; set; }

		[DataMember]
		public string LocalDirectory { get; set; }

		[DataMember]
		public string ServerPath { get; set; }
	}
}
