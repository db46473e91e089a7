using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines required method signatures for reading and writing a Temperature entity from/to
    /// persistent storage.
    /// </summary>
    internal interface ITemperatureService
    {
        /// <summary>
        /// Gets the Temperature by configuration.
        /// </summary>
        /// <param name="configurationId">The configuration identifier.</param>
        /// <returns>Temperature by configuration.</returns>
        IList<ITemperature> GetTemperatureByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Saves the Temperature.
        /// </summary>
        /// <param name="sensitivity">The temperature.</param>
        /// <returns>Returns the saved or updated temperature.</returns>
        ITemperature SaveTemperature(ITemperature sensitivity);

        /// <summary>
        /// Deletes a temperature.
        /// </summary>
        /// <param name="temperature">The Temperature to delete.</param>
        void DeleteTemperature(ITemperature temperature);
    }
}
