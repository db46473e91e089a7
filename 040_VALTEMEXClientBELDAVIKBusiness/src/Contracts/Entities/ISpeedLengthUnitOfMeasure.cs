using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
	/// <summary>
    /// Interface contract for a speed length unit of measure
    /// </summary>
	[ContractClass(typeof(SpeedLengthUnitOfMeasureContracts))]
	public interface ISpeedLengthUnitOfMeasure : IEntity<ISpeedLengthUnitOfMeasure>, ICacheable	
	{
		/// <summary>
		/// Gets or sets the UnitOfMeasure
		/// </summary>
		string UnitOfMeasure { get; set; }
	}
}
