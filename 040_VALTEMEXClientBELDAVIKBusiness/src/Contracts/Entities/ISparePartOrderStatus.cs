using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Spare part order status
    /// </summary>
    [ContractClass(typeof(ISparePartOrderStatusContracts))]
    public interface ISparePartOrderStatus : IEntity<ISparePartOrderStatus>, IValidate
    {
        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }
}
