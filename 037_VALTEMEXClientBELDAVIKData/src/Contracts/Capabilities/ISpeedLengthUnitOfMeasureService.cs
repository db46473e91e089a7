using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SpeedLengthUnitOfMeasure entity
	/// </summary>
	public interface ISpeedLengthUnitOfMeasureService
	{
		IList<ISpeedLengthUnitOfMeasure> GetAllSpeedLengthUnitOfMeasures();

		/// <summary>
		/// Lookup is by unit name.
		/// </summary>
		ISpeedLengthUnitOfMeasure GetSpeedLengthUnitOfMeasureByName(string uom);
	}
}
