namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using System.Collections.Generic;

    /// <summary>
    /// Platter shape service interface.
    /// </summary>
    public interface IPlatterShapeService
    {
        /// <summary>
        /// Gets all the platter shapes.
        /// </summary>
        /// <returns>▲ A list of platter shapes.</returns>
        IList<IPlatterShape> GetAllPlatterShapes();

        /// <summary>
        /// Retrieves a platter shape by name.
        /// </summary>
        /// <param name="platterShapeName">The platter shape's name.</param>
        /// <returns>▲ The platter shape found by name.</returns>
        IPlatterShape GetPlatterShapeByName(string platterShapeName);
    }
}
