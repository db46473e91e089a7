using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines the signatures required by the implementing class to provide access to UnitOfMeasure entity.
    /// </summary>
    internal interface IUnitOfMeasureService
    {
        /// <summary>
        /// Gets the UnitOfMeasures.
        /// </summary>
        /// <returns>Returns the UnitOfMeasures.</returns>
        IList<IUnitOfMeasure> GetAllUnitOfMeasures();

        /// <summary>
        /// Gets the UnitOfMeasure by the provided name.
        /// </summary>
        /// <param name="name">The UnitOfMeasure name.</param>
        /// <returns>Returns the UnitOfMeasure.</returns>
        IUnitOfMeasure GetUnitOfMeasureByName(string name);
    }
}
