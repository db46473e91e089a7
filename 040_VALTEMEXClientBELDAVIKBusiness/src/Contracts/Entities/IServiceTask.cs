using System;
using System.Diagnostics.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{	 
	/// <summary>
	/// Interface contract for a Service Task.
	/// </summary>
    [ContractClass(typeof(ServiceTaskContracts))]
	public interface IServiceTask : IEntity<IServiceTask>
	{		
		/// <summary>
		/// Gets or sets the Event.
		/// </summary>
		IServiceEvent Event { get; set; }

        /// <summary>
        /// Gets or sets the task type
        /// </summary>
        ITaskType TaskType { get; set; }
		
		/// <summary>
		/// Gets or sets the TimeStamp.
		/// </summary>
		DateTime TimeStamp { get; set; }
	    /// <summary>
	    /// Nullable DateTime despite the name; it is empty until set.
	    /// </summary>
	    DateTime? TimeSpan { get; set; }
	    /// <summary>
	    /// Nullable, so a task can be recorded before a result is known.
	    /// </summary>
	    bool? Result { get; set; }
    }
}
