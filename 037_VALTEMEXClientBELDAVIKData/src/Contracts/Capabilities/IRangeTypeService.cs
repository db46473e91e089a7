namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using System.Collections.Generic;

    /// <summary>
    /// Range type service interface.
    /// </summary>
    public interface IRangeTypeService
    {
        /// <summary>
        /// Gets the list of range types.
        /// </summary>
        /// <returns>▲ The list of range types.</returns>
        IList<IRangeType> GetAllRangeTypes();

        /// <summary>
        /// Gets a range by its name.
        /// </summary>
        /// <param name="name">The range name.</param>
        /// <returns>▲ The range found by name.</returns>
        IRangeType GetRangeTypeByName(string name);
    }
}
