using System.Diagnostics.Contracts;
using System.Xml;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Specification.
    /// </summary>
    [ContractClass(typeof(SpecificationContracts))]
    public interface ISpecification : IEntity<ISpecification>, IValidate
    {
        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        IDevice Device { get; set; }

        /// <summary>
        /// Nullable; empty until the specification has a server-side identifier.
        /// </summary>
        long? ServerId { get; set; }

        /// <summary>
        /// Gets or sets the certificate
        /// </summary>
        string Certificate { get; set; }

        /// <summary>
        /// Gets or sets the source
        /// </summary>
        string Source { get; set; }

        /// <summary>
        /// Gets or sets the data
        /// </summary>
        XmlDocument Data { get; set; }

        /// <summary>
        /// Flag for deletion, leaving the record in place.
        /// </summary>
        bool IsDeleted { get; set; }
    }
}
