using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
	/// <summary>
    /// Interface contract for a temperature unit of measure
    /// </summary>
	[ContractClass(typeof(TemperatureUnitOfMeasureContracts))]
	public interface ITemperatureUnitOfMeasure : IEntity<ITemperatureUnitOfMeasure>, ICacheable		
	{
		/// <summary>
		/// Gets or sets the Name
		/// </summary>
		string Name { get; set; }
	}
}
