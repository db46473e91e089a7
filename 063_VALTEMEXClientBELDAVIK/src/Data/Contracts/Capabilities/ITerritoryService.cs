using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines required method signatures for reading and writing a Territory entity from/to persistent storage.
    /// </summary>
    internal interface ITerritoryService
    {
        /// <summary>
        /// Saves the territory.
        /// </summary>
        /// <param name="territory">The territory.</param>
        /// <returns>Returns the saved territory.</returns>
        ITerritory SaveTerritory(ITerritory territory);

        /// <summary>
        /// Gets the territory identified by the given territory id.
        /// </summary>
        /// <param name="id">The territory id.</param>
        /// <returns>Returns a territory.</returns>
        ITerritory GetTerritory(Identifier<ITerritory> id);

        /// <summary>
        /// Gets the territories by customer number.
        /// </summary>
        /// <param name="customerLocationNumber">The customer number.</param>
        /// <returns>Returns the matching Territories.</returns>
        IList<ITerritory> GetTerritoriesByCustomerLocationNumber(string customerLocationNumber);

        /// <summary>
        /// Gets all territories.
        /// </summary>
        /// <returns>Returns all territories.</returns>
        IList<ITerritory> GetAllTerritories();

        /// <summary>
        /// Gets territory by name and provider id.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="providerId">The provider id.</param>
        /// <returns>The territory with the matching name.</returns>
        ITerritory GetTerritoryByNameAndProviderId(string name, string providerId);
    }
}
