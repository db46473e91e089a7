using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SpeedUnitOfMeasure entity
	/// </summary>
	public interface ISpeedUnitOfMeasureService
	{
		IEnumerable<ISpeedUnitOfMeasure> GetAllSpeedUnitsOfMeasure();

		/// <summary>
		/// Lookup is by unit name.
		/// </summary>
		ISpeedUnitOfMeasure GetSpeedUnitOfMeasureByName(string name);
	}
}
