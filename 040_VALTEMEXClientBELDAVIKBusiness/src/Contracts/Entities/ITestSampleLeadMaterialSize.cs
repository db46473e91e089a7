using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Test sample lead material size
    /// </summary>
    [ContractClass(typeof(TestSampleLeadMaterialSizeContracts))]
    public interface ITestSampleLeadMaterialSize : IEntity<ITestSampleLeadMaterialSize>, IValidate
    {
        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        string Size { get; set; }

        /// <summary>
        /// Gets or sets the TestSample Lead Material.
        /// </summary>
        ITestSampleLeadMaterial TestSampleLeadMaterial { get; set; }
    }
}
