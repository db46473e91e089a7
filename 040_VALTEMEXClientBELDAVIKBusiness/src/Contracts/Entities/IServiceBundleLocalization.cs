using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a service bundle description localization
    /// </summary>
    [ContractClass(typeof(ServiceBundleLocalizationContracts))]
    public interface IServiceBundleLocalization : IEntity<IServiceBundleLocalization>, IValidate
    {
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        ILanguage Language { get; set; }
        
        /// <summary>
        /// Gets or sets the localized description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the service bundle.
        /// </summary>
        IServiceBundle ServiceBundle { get; set; }
    }
}
