/*
 * Contract for saving territories and finding them by typed identifier, by customer location
 * number, by name together with provider id, or all at once. SaveTerritory returns an ITerritory
 * rather than nothing.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface ITerritoryService
    {
        ITerritory SaveTerritory(ITerritory territory);
        ITerritory GetTerritory(Identifier<ITerritory> id);
        IList<ITerritory> GetTerritoriesByCustomerLocationNumber(string customerLocationNumber);
        IList<ITerritory> GetAllTerritories();
        ITerritory GetTerritoryByNameAndProviderId(string name, string providerId);
    }
}
