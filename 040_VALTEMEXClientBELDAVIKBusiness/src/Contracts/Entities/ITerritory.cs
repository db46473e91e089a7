using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Territory
    /// </summary>
    [ContractClass(typeof(TerritoryContracts))]
    public interface ITerritory : IEntity<ITerritory>
    {
        /// <summary>
        /// gets or sets the ServiceTerritory
        /// </summary>
        string ServiceTerritory { get; set; }

        /// <summary>
        /// gets or sets the service provider
        /// </summary>
        string ServiceProvider { get; set; }
    }
}
