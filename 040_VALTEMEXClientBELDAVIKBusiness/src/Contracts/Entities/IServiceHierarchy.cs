using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Service Hierarchy.
    /// </summary>
	[ContractClass(typeof(ServiceHierarchyContracts))]
    public interface IServiceHierarchy : IEntity<IServiceHierarchy>, IValidate
    {
        /// <summary>
		/// Gets or sets the model type.
		/// </summary>
		IModelType ModelType { get; set; }
	    
        /// <summary>
        /// Hierarchy levels for the model type; Level3Description holds the description of one
        /// level.
        /// </summary>
        string SapId { get; set; }
	    string Division { get; set; }
	    string ServiceBusinessUnit { get; set; }
	    string Description { get; set; }
	    string Level3Description { get; set; }
    }
}
