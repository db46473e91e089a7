using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Test sample lead type
    /// </summary>
    [ContractClass(typeof(TestSampleLeadTypeContracts))]
    public interface ITestSampleLeadType : IEntity<ITestSampleLeadType>, IValidate
    {
        /// <summary>
        /// Gets or sets the lead type code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the lead type description.
        /// </summary>
        string Description { get; set; }
    }
}
