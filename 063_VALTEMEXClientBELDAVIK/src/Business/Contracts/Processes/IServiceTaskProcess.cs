/*
 * Declares operations on service tasks. Callers can create a blank task, save or add-update one,
 * and query lists by event sequence number, by customer location, serial and event name, or by
 * service event identifier.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface IServiceTaskProcess
    {
        /// <summary>
        /// loadAll defaults to true here and in SaveServiceTask, so callers who omit it always take
        /// the true path.
        /// </summary>
        IServiceTask AddUpdateServiceTask(IServiceTask serviceTask, bool loadAll = true);

        IServiceTask InitializeServiceTask();

        IServiceTask SaveServiceTask(IServiceTask serviceTask, bool loadAll = true);

        IList<IServiceTask> RetrieveServiceTasksBySequenceNumber(int serviceEventSequenceNumber);

        IList<IServiceTask> GetServiceTasksByCustomerSerialNumberAndEventName(string customerLocationNumber, string serialNumber, string eventName);

        IList<IServiceTask> GetServiceTasksByServiceEvent(Identifier<IServiceEvent> serviceEventId);
    }
}
