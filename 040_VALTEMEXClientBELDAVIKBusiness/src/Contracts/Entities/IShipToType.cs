using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Ship To type
    /// </summary>
    [ContractClass(typeof(ShipToTypeContracts))]
    public interface IShipToType : IEntity<IShipToType>, IValidate
    {
        /// <summary>
        /// Gets or sets the ship to type code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the ship to type description.
        /// </summary>
        string Description { get; set; }
    }
}
