using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Service Hierarchy description localization
    /// </summary>
    [ContractClass(typeof(ServiceHierarchyLocalizationContracts))]
    public interface IServiceHierarchyLocalization : IEntity<IServiceHierarchyLocalization>, IValidate
    {
        /// <summary>
        /// Gets or sets the service hierarchy.
        /// </summary>
        IServiceHierarchy ServiceHierarchy { get; set; }
        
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
