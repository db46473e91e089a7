using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
	/// <summary>
    /// Interface contract for Technician tasks
	/// </summary>
    [ContractClass(typeof(TechnicianTaskContracts))]
	public interface ITechnicianTask : IEntity<ITechnicianTask>, IValidate
	{
        /// <summary>
        /// Gets or sets the filepath.
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        string Result { get; set; }

        /// <summary>
        /// Separate flags, so a task can be complete and still report an error.
        /// </summary>
        bool ErrorOccurred { get; set; }

        bool Complete { get; set; }
    }
}
