using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Test sample lead material
    /// </summary>
    [ContractClass(typeof(TestSampleLeadMaterialContracts))]
    public interface ITestSampleLeadMaterial : IEntity<ITestSampleLeadMaterial>, IValidate
    {
        /// <summary>
        /// Gets or sets the lead material code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the lead material description.
        /// </summary>
        string Description { get; set; }
    }
}
