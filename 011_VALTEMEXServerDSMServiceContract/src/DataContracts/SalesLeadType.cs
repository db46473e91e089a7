using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	/// <summary>
	/// Represents a SalesLeadType entity from the Database.
	/// </summary>
	[DataContract]
	public  class SalesLeadType
	{
		/// <summary>
		/// Gets or sets the sales lead type code.
		/// </summary>
		[DataMember]
		public String Code
		{
			// Code identifies the sales lead type.
			get;
			set;
		}

		/// <summary>
      /// Gets or sets a boolean value indicating whether the entity is logically deleted.
		/// </summary>
		[DataMember]
		public Boolean Deleted
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the sales lead type description.
		/// </summary>
		[DataMember]
		public String Description
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a boolean value if this sales lead type is custom defined.
		/// </summary>
		[DataMember]
		public bool Custom
		{
			// Defaults to false when not sent.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the entity sequence number in the database.
		/// </summary>
		[DataMember]
		public Int32 SequenceNumber
		{
			get;
			set;
		}
	}
}
