/*
 * Declares territory handling: initialize and save, lookup by identifier or by name and provider
 * id, and lists of all territories or of those for a customer location number.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface ITerritoryProcess
    {
        ITerritory InitializeTerritory();

        ITerritory GetTerritory(Identifier<ITerritory> id);

        ITerritory SaveTerritory(ITerritory territory);

        IList<ITerritory> GetTerritoriesByCustomerLocationNumber(string customerLocationNumber);

        IList<ITerritory> GetAllTerritories();

        ITerritory GetTerritoryByNameAndProviderId(string name, string providerId);
    }
}
