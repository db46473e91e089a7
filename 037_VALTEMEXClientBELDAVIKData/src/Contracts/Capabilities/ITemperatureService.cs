/*
 * Declares storage for temperature entries tied to a model weighing configuration.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with Temperature entity
	/// </summary>
	public interface ITemperatureService
	{
		/// <summary>
		/// Returns a list, since one configuration can carry several temperature entries.
		/// </summary>
		IList<ITemperature> GetTemperatureByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

		/// <summary>
		/// The save returns a temperature entity.
		/// </summary>
		ITemperature SaveTemperature(ITemperature sensitivity);

		void DeleteTemperature(ITemperature temperature);
	}
}
