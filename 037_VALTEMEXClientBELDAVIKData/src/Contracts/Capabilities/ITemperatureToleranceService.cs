/*
 * Declares storage for the temperature tolerance of a model weighing configuration.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service object to work with TemperatureTolerance entity
    /// </summary>
    public interface ITemperatureToleranceService
	{
		/// <summary>
		/// Returns a single tolerance per configuration, unlike the list returned by the
		/// temperature contract.
		/// </summary>
		ITemperatureTolerance GetTemperatureToleranceByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

		/// <summary>
		/// The save returns the tolerance entity.
		/// </summary>
		ITemperatureTolerance SaveTemperatureTolerance(ITemperatureTolerance sensitivity);

		void DeleteTemperatureTolerance(ITemperatureTolerance temperatureTolerance);
	}
}
