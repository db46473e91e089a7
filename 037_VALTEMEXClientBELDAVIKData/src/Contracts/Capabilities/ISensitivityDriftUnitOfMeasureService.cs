/*
 * Declares read access to sensitivity drift units of measure: all of them, one by identifier, or
 * one by name.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SensitivityDriftUnitOfMeasure entity
	/// </summary>
	public interface ISensitivityDriftUnitOfMeasureService
	{
		IList<ISensitivityDriftUnitOfMeasure> GetAllSensitivityDriftUnitOfMeasures();

		ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasure(Identifier<ISensitivityDriftUnitOfMeasure> id);

		/// <summary>
		/// Looks up by name, for callers that hold a stored unit name rather than an identifier.
		/// </summary>
		ISensitivityDriftUnitOfMeasure GetSensitivityDriftUnitOfMeasureByName(string name);
	}
}
