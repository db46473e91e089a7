/*
 * Saves and finds service territories: by key, by territory and provider pair, as the full list,
 * or through a customer's location number. The customer lookup follows CustomerTerritory link rows
 * and selects each link's Territory, so the result holds one entry per matching link. Every method
 * opens its own session and loads its results before the session closes.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class TerritoryService : ITerritoryService
    {
        #region Private Members

        private readonly IDataAccessComponent _dac;

        #endregion

        #region Constructor

        public TerritoryService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion

        #region Members

        public ITerritory SaveTerritory(ITerritory territory)
        {
            using (var session = _dac.Open())
            {
                // The cast requires a concrete Territory; the key from Save is written back onto
                // the caller's object.
                territory.EntityId.Id = session.Save((Territory)territory);
            }
            return territory;
        }

        public IList<ITerritory> GetAllTerritories()
        {
            using (var session = _dac.Open())
            {
                var results = from t in session.Query<Territory>()
                              select t;
                // Materialized inside the session, then cast to the interface list.
                return results.ToList().Cast<ITerritory>().ToList();
            }
        }

        public ITerritory GetTerritoryByNameAndProviderId(string name, string providerId)
        {
            using (var session = _dac.Open())
            {
                // name is compared with ServiceTerritory and providerId with ServiceProvider; both
                // must match, and null is returned when nothing does.
                return (from t in session.Query<Territory>()
                        where t.ServiceTerritory == name && t.ServiceProvider == providerId
                        select t).FirstOrDefault();
            }
        }

        public ITerritory GetTerritory(Identifier<ITerritory> id)
        {
            using (var session = _dac.Open())
            {
                // Loads the row by its raw key inside the session.
                return session.Read<Territory>(id.Id);
            }
        }

        public IList<ITerritory> GetTerritoriesByCustomerLocationNumber(string customerLocationNumber)
        {
            using (var session = _dac.Open())
            {
                // A customer reaches its territories through the CustomerTerritory link rows.
                var results = from ct in session.Query<CustomerTerritory>()
                              where ct.Customer.LocationNumber == customerLocationNumber
                              select ct.Territory;
                // A territory linked to several matching customers appears once per link, so the
                // list can hold repeats.
                return results.ToList().Cast<ITerritory>().ToList();
            }
        }

        #endregion
    }
}
