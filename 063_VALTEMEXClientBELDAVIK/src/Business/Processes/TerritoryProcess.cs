/*
 * Handles territory operations backed by a remote territory service. It can save a territory and
 * find territories by customer location number, by name together with provider id, by identifier,
 * or all at once. Each method opens a session, makes exactly one proxy call, and closes the
 * session in a finally block, so no session stays open if the call throws. Results are translated
 * from data entities to business entities, and lists are rebuilt as new lists. Nothing is cached,
 * so every call reaches the service.
 */
#region Bussines Contracts
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
#endregion
#region Business Entities
using VALTEMEX.Client.BELDAVIK.Business.Entities;
#endregion
#region Service Contracts
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
#endregion
#region Core
using VALTEMEX.Core;
#endregion
#region Proxy
using VALTEMEX.Service.Proxy;
#endregion
#region Business Translation
using VALTEMEX.Client.BELDAVIK.Business.Translations;
#endregion
#region System
using System.Collections.Generic;
using System.Linq;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// TerritoryProcess
    /// </summary>
    internal class TerritoryProcess : ITerritoryProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public TerritoryProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public ITerritory InitializeTerritory()
        {
            // Builds a new Territory locally; it reaches the service only when it is passed to
            // SaveTerritory.
            return new Territory();
        }

        /// <summary>
        /// Saves the territory.
        /// </summary>
        /// <param name="territory">The territory.</param>
        /// <returns></returns>
        public ITerritory SaveTerritory(ITerritory territory)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToDataEntity takes no loadAll flag here, unlike the temperature translations.
                // The territory returned is the service's response, translated back into a
                // business entity.
                return _proxyFactory.CreateProxy<ITerritoryService>().Call(x => x.SaveTerritory(territory.ToDataEntity())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets the territories by customer location number.
        /// </summary>
        /// <param name="customerLocationNumber">The customer location number.</param>
        /// <returns></returns>
        public IList<ITerritory> GetTerritoriesByCustomerLocationNumber(string customerLocationNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Each returned data territory is translated and collected into a new list, so an
                // empty service result gives an empty list.
                return _proxyFactory.CreateProxy<ITerritoryService>().Call(x => x.GetTerritoriesByCustomerLocationNumber(customerLocationNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets all territories.
        /// </summary>
        /// <returns></returns>
        public IList<ITerritory> GetAllTerritories()
        {
            try
            {
                _sessionProcess.OpenSession();
                // Follows the same session and translation steps as the location lookup, but
                // passes no filter to the service.
                return _proxyFactory.CreateProxy<ITerritoryService>().Call(x => x.GetAllTerritories()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets the territory by name and provider id.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="providerId">The provider id.</param>
        /// <returns></returns>
        public ITerritory GetTerritoryByNameAndProviderId(string name, string providerId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Both name and providerId go to the service unchanged, and this method does no
                // trimming or null checking of its own.
                return _proxyFactory.CreateProxy<ITerritoryService>().Call(x => x.GetTerritoryByNameAndProviderId(name, providerId)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets the territory.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public ITerritory GetTerritory(Identifier<ITerritory> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToType retypes the business identifier to the data-contract territory identifier
                // that the service expects.
                return _proxyFactory.CreateProxy<ITerritoryService>().Call(x => x.GetTerritory(id.ToType<Data.Contracts.Entities.ITerritory>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
