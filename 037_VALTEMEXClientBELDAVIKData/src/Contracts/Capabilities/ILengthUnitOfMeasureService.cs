namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using System.Collections.Generic;

    /// <summary>
    /// The length units of measure service interface.
    /// </summary>
    public interface ILengthUnitOfMeasureService
    {
        /// <summary>
        /// Gets a list of UnitsOfMeasure.
        /// </summary>
        /// <returns>UnitsOfMeasure.</returns>
        IEnumerable<ILengthUnitOfMeasure> GetAllUnitsOfMeasure();

        /// <summary>
        /// Gets a UnitOfMeasure by its name.
        /// </summary>
        /// <param name="name">The UnitOfMeasure's name.</param>
        /// <returns>UnitOfMeasure.</returns>
        ILengthUnitOfMeasure GetLengthUnitOfMeasureByName(string name);
    }
}
