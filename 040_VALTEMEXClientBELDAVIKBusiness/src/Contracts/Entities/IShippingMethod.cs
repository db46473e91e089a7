using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Shipping Method
    /// </summary>
    [ContractClass(typeof(ShippingMethodContracts))]
    public interface IShippingMethod : IEntity<IShippingMethod>, IValidate
    {
        /// <summary>
        /// Gets or sets the shipping method code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the shipping method description.
        /// </summary>
        string Description { get; set; }
    }    
}
