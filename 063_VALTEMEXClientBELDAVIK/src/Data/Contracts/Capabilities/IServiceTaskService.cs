using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines required method signatures for reading a ServiceTask entity from persistent storage.
    /// </summary>
    internal interface IServiceTaskService
    {
        /// <summary>
        /// Saves the ServiceTask
        /// </summary>
        /// <param name="serviceTask">The ServiceTask</param>
        /// <returns>Returns the ServiceTask saved</returns>
        IServiceTask SaveServiceTask(IServiceTask serviceTask);

        /// <summary>
        /// Adds or Updates the ServiceTask
        /// </summary>
        /// <param name="serviceTask">The ServiceTask</param>
        /// <returns>Returns the ServiceTask</returns>
        IServiceTask AddUpdateServiceTask(IServiceTask serviceTask);

        /// <summary>
        /// Retrieves the ServiceTask by the sequence number
        /// </summary>
        /// <param name="serviceEventSequenceNumber">The sequence number</param>
        /// <returns>Returns the ServiceTask</returns>
        IList<IServiceTask> RetrieveServiceTasksBySequenceNumber(int serviceEventSequenceNumber);

        /// <summary>
        /// Gets the ServiceTasks matching the customer location number and serial number.
        /// </summary>
        /// <param name="customerLocationNumber">The customer number.</param>
        /// <param name="serialNumber">The device serial number.</param>
        /// <param name="eventName">The event name.</param>
        /// <returns>Returns the service tasks.</returns>
        IList<IServiceTask> GetServiceTasksByCustomerSerialNumberAndEventName(string customerLocationNumber, string serialNumber, string eventName);

        /// <summary>
        /// Gets the service tasks by service event.
        /// </summary>
        /// <param name="serviceEventId">The service event id.</param>
        /// <returns>Returns the ServiceTask.</returns>
        IList<IServiceTask> GetServiceTasksByServiceEvent(Identifier<IServiceEvent> serviceEventId);
    }
}
