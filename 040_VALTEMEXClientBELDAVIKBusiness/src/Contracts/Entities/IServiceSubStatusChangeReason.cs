using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Service Sub Status change reason
    /// </summary>
    [ContractClass(typeof(ServiceSubStatusChangeReasonContracts))]
	public interface IServiceSubStatusChangeReason : IEntity<IServiceSubStatusChangeReason>, IValidate
    {
        /// <summary>
        /// Gets or sets the change reason code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the change reason description.
        /// </summary>
        string Description { get; set; }
    }
}
