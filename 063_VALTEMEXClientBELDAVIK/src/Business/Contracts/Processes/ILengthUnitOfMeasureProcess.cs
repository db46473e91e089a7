namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an interface for the length unit of measure processes.
    /// </summary>
    public interface ILengthUnitOfMeasureProcess
    {
        /// <summary>
        /// Gets all items for length units of measure (meter, inch etc).
        /// </summary>
        /// <returns>Returns a list of all length units of measure.</returns>
        IEnumerable<ILengthUnitOfMeasure> GetAllUnitsOfMeasure();

        /// <summary>
        /// Gets the length unit of measure based on the given name (inch,mm, etc.)..
        /// </summary>
        /// <param name="name">The name of the length unit of measure type to get.</param>
        /// <returns>An Length Unit of Measure</returns>
        ILengthUnitOfMeasure GetLengthUnitOfMeasureByName(string name);
    }
}
