using System;
using System.Diagnostics.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{	 
	/// <summary>
	/// Interface contract for a Service Event.
	/// </summary>
    [ContractClass(typeof(ServiceEventContracts))]
	public interface IServiceEvent : IEntity<IServiceEvent>
	{
		/// <summary>
		/// Gets or sets the Device that this event is related to.
		/// </summary>
		IDevice Device { get; set; }
		
		/// <summary>
		/// Gets or sets the EventType.
		/// </summary>
		IEventType EventType { get; set; }

        /// <summary>
        /// Nullable; stays empty until the event has a server-side identifier.
        /// </summary>
        long? ServerId { get; set; }
		
		/// <summary>
		/// Gets or sets the TimeStamp.
		/// </summary>
		DateTime TimeStamp { get; set; }

        /// <summary>
        /// File and DocumentLocation are both plain strings attached to the event.
        /// </summary>
        string File { get; set; }

        /// <summary>
        /// Nullable, so an event can exist before any result is known.
        /// </summary>
        bool? Result { get; set; }
        /// <summary>
        /// Orders events that share a device or timestamp.
        /// </summary>
        int SequenceNumber { get; set; }
        string TechnicianId { get; set; }
        string DocumentLocation { get; set; }	        
    }
}
