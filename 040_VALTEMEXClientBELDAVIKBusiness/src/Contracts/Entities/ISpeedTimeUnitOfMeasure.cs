using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
	/// <summary>
    /// Interface contract for a speed time unit of measure
    /// </summary>
	[ContractClass(typeof(SpeedTimeUnitOfMeasureContracts))]
	public interface ISpeedTimeUnitOfMeasure : IEntity<ISpeedTimeUnitOfMeasure>, ICacheable	
	{
		/// <summary>
		/// Gets or sets the UnitOfMeasure
		/// </summary>
		string UnitOfMeasure { get; set; }
	}
}
