using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Service sub type
    /// </summary>
    [ContractClass(typeof(ServiceSubTypeContracts))]
    public interface IServiceSubType : IEntity<IServiceSubType>, IValidate
    {
        /// <summary>
        /// Gets or sets the service sub type code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the service sub type description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Flags that decide where this sub type may be offered.
        /// </summary>
        bool BreakFixEnabled { get; set; }

        /// <summary>
        /// Sort position when sub types are listed.
        /// </summary>
        int Order { get; set; }

        bool Hourly { get; set; }

        bool CanBeAddedToPostPaid { get; set; }
    }
}
