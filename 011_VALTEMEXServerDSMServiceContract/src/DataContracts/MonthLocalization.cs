using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
	/// <summary>
	/// Represents a MonthLocalization entity from the Database.
	/// </summary>
	[DataContract,Serializable]
	public class MonthLocalization : TranslationEntity
	{
		/// <summary>
		/// Base Constructor.
		/// </summary>
		public MonthLocalization()
		{
		}
	}
}
