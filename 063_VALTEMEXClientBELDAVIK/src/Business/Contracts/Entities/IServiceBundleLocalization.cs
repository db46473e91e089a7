/*
 * Contract for a validatable entity giving a service bundle's description in one language,
 * alongside the description on IServiceBundle itself.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core; 

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IServiceBundleLocalization : IEntity<IServiceBundleLocalization>, IValidate
    {
        // Language
        ILanguage Language { get; set; }

        // Description
        string Description { get; set; }

        // ServiceBundle
        IServiceBundle ServiceBundle { get; set; }
    }
}
