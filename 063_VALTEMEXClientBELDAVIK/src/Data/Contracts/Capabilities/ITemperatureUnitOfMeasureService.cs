using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines the signatures required by the implementing class to provide access to TemperatureUnitOfMeasure entity.
    /// </summary>
    internal interface ITemperatureUnitOfMeasureService
    {
        /// <summary>
        /// Gets all temperature units of measures.
        /// </summary>
        /// <returns>Returns the TemperatureUnitOfMeasures or empty if no records are found.</returns>
        IList<ITemperatureUnitOfMeasure> GetAllTemperatureUnitOfMeasures();

        /// <summary>
        /// Gets the temperature unit of measure by name.
        /// </summary>
        /// <param name="name">The name of the temperature unit of measure to retrieve.</param>
        /// <returns>Returns the matching TemperatureUnitOfMeasure or null if no match.</returns>
        ITemperatureUnitOfMeasure GetTemperatureUnitOfMeasureByName(string name);
    }
}
