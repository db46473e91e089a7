/*
 * Saves territories and reads them all, by id, or by service territory name and provider together.
 * Each call uses its own short-lived accessor and returns entities loaded through it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System.Transactions;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// This service provides all the necessary CRUD operations for a Territory
    /// and validations on the Entity Model objects based on domain restrictions.
    /// </summary>
    internal class TerritoryService : ITerritoryService
    {
        private readonly IDataAccessComponent _dac;

        public TerritoryService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public ITerritory SaveTerritory(ITerritory territory)
        {
            using (var da = _dac.Open())
            {
                // The cast needs the concrete Territory entity, and other implementations of the
                // interface throw. The id returned by Save is written onto the caller's object,
                // and that object is returned.
                territory.EntityId.Id = da.Save((Territory)territory);
            }
            return territory;
        }

        public System.Collections.Generic.IList<ITerritory> GetAllTerritories()
        {
            using (var da = _dac.Open())
            {
                // Every territory is loaded into a list while the accessor is open and cast to the
                // interface. An empty table gives an empty list.
                return da.Query<Territory>().Select(t => t).ToList().ToList().Cast<ITerritory>().ToList();
            }
        }

        public ITerritory GetTerritoryByNameAndProviderId(string name, string providerId)
        {
            using (var da = _dac.Open())
            {
                // Both the territory name and the provider id must match exactly. A match on only
                // one of them returns null.
                return da.Query<Territory>().Where(t => t.ServiceTerritory == name && t.ServiceProvider == providerId).FirstOrDefault();
            }
        }

        public ITerritory GetTerritory(Identifier<ITerritory> id)
        {
            using (var da = _dac.Open())
            {
                // Reads by the raw id held inside the identifier and returns whatever Read yields,
                // with no check of its own.
                var territory = da.Read<Territory>(id.Id);
                return territory;
            }
        }
    }
}
