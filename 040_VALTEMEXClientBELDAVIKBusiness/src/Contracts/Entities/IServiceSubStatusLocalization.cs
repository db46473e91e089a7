using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Service Sub Status description localization
    /// </summary>
    [ContractClass(typeof(ServiceSubStatusLocalizationContracts))]
    public interface IServiceSubStatusLocalization : IEntity<IServiceSubStatusLocalization>, IValidate
    {
        /// <summary>
        /// Gets or sets the service sub status.
        /// </summary>
        IServiceSubStatus ServiceSubStatus { get; set; }
        
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        ILanguage Language { get; set; }

        /// <summary>
        /// Gets or sets the localized description.
        /// </summary>
        string Description { get; set; }
    }
}
