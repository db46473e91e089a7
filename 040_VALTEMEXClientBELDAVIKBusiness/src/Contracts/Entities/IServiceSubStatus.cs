using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Service Sub Status
    /// </summary>
	[ContractClass(typeof(ServiceSubStatusContracts))]
    public interface IServiceSubStatus : IEntity<IServiceSubStatus>, ICacheable
    {
        /// <summary>
        /// Gets or sets whether the sub status is used to indicate that the service is performed
        /// </summary>
        bool IsServiced { get; set; }		
		/// <summary>
        /// Gets or sets whether the sub status is used to indicate that the service completed
        /// </summary>
        bool IsCompleted { get; set; }
        
        /// <summary>
        /// Code used to map this sub status to the order system.
        /// </summary>
        string SAPZCode { set; get; }

        /// <summary>
        /// Ranks sub statuses against each other.
        /// </summary>
        int Priority { set; get; }

        /// <summary>
        /// Name sits beside the IsServiced and IsCompleted flags, which mark the service state.
        /// </summary>
        string Name { set; get; }
    }
}
