using System.Diagnostics.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for Service Tool.
    /// </summary>
	[ContractClass(typeof(ServiceToolContracts))]
    public interface IServiceTool : IEntity<IServiceTool>, ICacheable
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Gets or sets whether Service Tool is patch ready
        /// </summary>
        bool PatchReady { get; set; }
        /// <summary>
        /// Gets or sets the patch message
        /// </summary>
        string PatchMessage { get; set; }
    }
}
