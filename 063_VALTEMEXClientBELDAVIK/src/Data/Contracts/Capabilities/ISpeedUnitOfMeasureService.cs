using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines the signatures required by the implementing class to provide access to SpeedUnitOfMeasure entity.
    /// </summary>
    internal interface ISpeedUnitOfMeasureService
    {
        /// <summary>
        /// Gets all speed units of measure.
        /// </summary>
        /// <returns>Returns all speed units of measure.</returns>
        IEnumerable<ISpeedUnitOfMeasure> GetAllSpeedUnitsOfMeasure();

        /// <summary>
        /// Gets the speed unit of measure by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Returns the SpeedUnitOfMeasure or null if no match.</returns>
        ISpeedUnitOfMeasure GetSpeedUnitOfMeasureByName(string name);
    }
}
