using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SpeedTimeUnitOfMeasure entity
	/// </summary>
	public interface ISpeedTimeUnitOfMeasureService
	{
		IList<ISpeedTimeUnitOfMeasure> GetAllSpeedTimeUnitOfMeasures();

		/// <summary>
		/// Lookup is by unit name.
		/// </summary>
		ISpeedTimeUnitOfMeasure GetSpeedTimeUnitOfMeasureByName(string uom);
	}
}
