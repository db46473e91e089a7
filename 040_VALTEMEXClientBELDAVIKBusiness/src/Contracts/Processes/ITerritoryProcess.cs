using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Contract for territories, looked up by id, by customer location number, or by name together
    /// with provider id.
    /// </summary>
    public interface ITerritoryProcess
    {
        /// <summary>
        /// Inicializa un nuevo territorio.
        /// </summary>
        /// <returns>Territorio inicializado.</returns>
        ITerritory InitializeTerritory();

        /// <summary>
        /// Obtiene un territorio segun su identificador unico.
        /// </summary>
        /// <param name="id">Identificador del territorio.</param>
        /// <returns>Territorio.</returns>
        ITerritory GetTerritory(Identifier<ITerritory> id);

        /// <summary>
        /// Guarda un territorio.
        /// </summary>
        /// <param name="territory">Territorio a guardar.</param>
        /// <returns>Territorio.</returns>
        ITerritory SaveTerritory(ITerritory territory);

        /// <summary>
        /// Obtiene todos los territorios segun el numero de localizacion del cliente.
        /// </summary>
        /// <param name="customerLocationNumber">Numero de localizacion del cliente.</param>
        /// <returns>Lista de territorios.</returns>
        IList<ITerritory> GetTerritoriesByCustomerLocationNumber(string customerLocationNumber);

        /// <summary>
        /// Obtiene todos los territorios.
        /// </summary>
        /// <returns>Lista de territorios.</returns>
        IList<ITerritory> GetAllTerritories();

        /// <summary>
        /// Obtiene el territorio por nombre y proveedor.
        /// </summary>
        /// <param name="name">Territory name.</param>
        /// <param name="providerId">Provider unique id.</param>
        /// <returns>ITerrirory instance.</returns>
        ITerritory GetTerritoryByNameAndProviderId(string name, string providerId);
    }
}
