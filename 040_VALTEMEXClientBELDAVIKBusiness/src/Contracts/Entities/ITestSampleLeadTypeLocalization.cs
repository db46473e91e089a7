using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a test sample lead type description localization
    /// </summary>
    [ContractClass(typeof(TestSampleLeadTypeLocalizationContracts))]
    public interface ITestSampleLeadTypeLocalization : IEntity<ITestSampleLeadTypeLocalization>, IValidate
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
        /// Gets or sets the test sample lead type.
        /// </summary>
        ITestSampleLeadType TestSampleLeadType { get; set; }
    }
}
