using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Service sub type description localization
    /// </summary>
    [ContractClass(typeof(ServiceSubTypeLocalizationContracts))]
    public interface IServiceSubTypeLocalization : IEntity<IServiceSubTypeLocalization>, IValidate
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
        /// Gets or sets the service sub type.
        /// </summary>
        IServiceSubType ServiceSubType { get; set; }
    }
}
