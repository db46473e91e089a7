/*
 * Carries a file's name, device name, date, text data and a byte array through the service as
 * auto-properties with no logic, marked for both data-contract and binary serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	/// <summary>
	/// Represents a Psd_File entity from the Database.
	/// </summary>
	[DataContract,Serializable]
	public class Psd_File
	{
		[DataMember]
		public Byte ContextId
		{
			get;
			set;
		}

		[DataMember]
		public Byte DataTypeId
		{
			get;
			set;
		}

		[DataMember]
		public String DeviceName
		{
			get;
			set;
		}

		[DataMember]
		public String FileData
		{
			get;
			set;
		}

		[DataMember]
		public DateTimeOffset FileDate
		{
			get;
			set;
		}

		/// <summary>
		/// Raw bytes rather than text; DataContractSerializer writes a byte array as base64.
		/// </summary>
		[DataMember]
		public Byte[] FileMD5
		{
			get;
			set;
		}

		[DataMember]
		public String FileName
		{
			get;
			set;
		}
	}
}
