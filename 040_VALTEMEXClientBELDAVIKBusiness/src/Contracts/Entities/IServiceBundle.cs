using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Reference entry identified by Code; its localized descriptions are held in
    /// IServiceBundleLocalization.
    /// </summary>
    [ContractClass(typeof(ServiceBundleContracts))]
    public interface IServiceBundle : IEntity<IServiceBundle>, IValidate
    {
        /// <summary>
        /// Gets or sets the service bundle code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the service bundle description.
        /// </summary>
        string Description { get; set; }
    }
}
