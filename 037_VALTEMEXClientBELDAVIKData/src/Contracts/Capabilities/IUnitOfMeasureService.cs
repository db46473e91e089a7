using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Store unit of measure
    /// </summary>
    public interface IUnitOfMeasureService
    {
        /// <summary>
        /// Get all unit of measures.
        /// </summary>
        IList<IUnitOfMeasure> GetAllUnitOfMeasures();

        /// <summary>
        /// Get the unit of measure by its name.
        /// </summary>
        IUnitOfMeasure GetUnitOfMeasureByName(string name);
    }
}
