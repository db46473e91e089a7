/*
 * Declares storage for service tasks, with saving and reads by service event sequence number, by
 * event identifier, or by customer, serial number and event name.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceTask entity
	/// </summary>
	public interface IServiceTaskService
	{
		/// <summary>
		/// Both writes return the task, so callers should keep the returned instance.
		/// </summary>
		IServiceTask SaveServiceTask(IServiceTask serviceTask);

		IServiceTask AddUpdateServiceTask(IServiceTask serviceTask);

		/// <summary>
		/// Keys on the int sequence number of the service event.
		/// </summary>
		IList<IServiceTask> RetrieveServiceTasksBySequenceNumber(int serviceEventSequenceNumber);

		IList<IServiceTask> GetServiceTasksByCustomerSerialNumberAndEventName(string customerLocationNumber, string serialNumber, string eventName);

        IList<IServiceTask> GetServiceTasksByServiceEvent(Identifier<IServiceEvent> serviceEventId);
    }
}
