using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines required method signatures for reading and writing a TemperatureTolerance entity
    /// from/to persistent storage.
    /// </summary>
    internal interface ITemperatureToleranceService
    {
        /// <summary>
        /// Gets the Temperature Tolerance by configuration.
        /// </summary>
        /// <param name="configurationId">The configuration identifier.</param>
        /// <returns>Temperature Tolerance by configuration.</returns>
        ITemperatureTolerance GetTemperatureToleranceByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Saves the TemperatureTolerance.
        /// </summary>
        /// <param name="sensitivity">The temperature tolerance.</param>
        /// <returns>Returns the saved or updated temperature tolerance.</returns>
        ITemperatureTolerance SaveTemperatureTolerance(ITemperatureTolerance sensitivity);

        /// <summary>
        /// Deletes a temperature tolerance.
        /// </summary>
        /// <param name="temperatureTolerance">The temperature tolerance.</param>
        void DeleteTemperatureTolerance(ITemperatureTolerance temperatureTolerance);
    }
}
