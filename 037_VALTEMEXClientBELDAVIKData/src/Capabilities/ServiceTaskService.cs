#region Namespace Imports

using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// Represents a service for interacting with service task data.
    /// </summary>
    internal class ServiceTaskService : IServiceTaskService
    {
        #region Fields

        /// <summary>
        /// Represents a data access component.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the ServiceTaskService class.
        /// </summary>
        /// <param name="dac">Data access component.</param>
        public ServiceTaskService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves a service task.
        /// </summary>
        /// <param name="serviceTask">Service task.</param>
        /// <returns>Saved service task with unique identifier.</returns>
        public IServiceTask SaveServiceTask(IServiceTask serviceTask)
        {
            using (var session = _dac.Open())
            {
                serviceTask.EntityId.Id = session.Save<ServiceTask>((ServiceTask)serviceTask);
                return serviceTask;
            }
        }

        /// <summary>
        /// Adds/Updates a service task.
        /// </summary>
        /// <param name="serviceTask">Service task to add/update.</param>
        /// <returns>Added/updated service task with generated id.</returns>
        public IServiceTask AddUpdateServiceTask(IServiceTask serviceTask)
        {
            using (var session = _dac.Open())
            {
                // Event, task type and timestamp together identify a task, so a task already
                // stored is updated instead of added again.
                var task = session.Query<ServiceTask>()
                    .FirstOrDefault(st =>
                                    st.Event.Id == serviceTask.Event.Id &&
                                    st.TaskType.Id == serviceTask.TaskType.Id &&
                                    st.TimeStamp == serviceTask.TimeStamp);

                if (task != null)
                {
                    // Taking the stored id makes the Save below an update; when nothing matches,
                    // the task keeps the id it came with.
                    serviceTask.EntityId.Id = task.EntityId.Id;
                }
                // The cast assumes the argument is the ServiceTask entity; any other IServiceTask
                // implementation throws InvalidCastException here.
                serviceTask.EntityId.Id = ((ServiceTask)serviceTask).Save(session);
                return serviceTask;
            }
        }

        /// <summary>
        /// Gets a list of service tasks using the service event sequence number to identify and lookup
        /// </summary>
        /// <param name="serviceEventSequenceNumber">Service event sequence number.</param>
        /// <returns>List of service task objects.</returns>
        public IList<IServiceTask> RetrieveServiceTasksBySequenceNumber(int serviceEventSequenceNumber)
        {
            using (var session = _dac.Open())
            {
                // Because sequence number 0 marks every event not yet approved, passing 0 returns
                // the tasks of all such events together.
                return session.Query<ServiceTask>()
                    .Join(session.Query<ServiceEvent>(), st => st.Event.Id, e => e.Id, (st, e) => new { st, e })
                    .Where(h => (h.e.SequenceNumber == serviceEventSequenceNumber))
                    .Select(h => h.st).ToList<ServiceTask, IServiceTask>();
            }
        }

        /// <summary>
        /// Gets a list of service tasks using the service event id to identify and lookup
        /// </summary>
        /// <param name="serviceEventId">Service event id owning the tasks.</param>
        /// <returns>List of service task objects.</returns>
        public IList<IServiceTask> GetServiceTasksByServiceEvent(Core.Identifier<IServiceEvent> serviceEventId)
        {
            using (var session = _dac.Open())
            {
                // The join only checks that the event exists; a task whose event row is missing is
                // not returned.
                return session.Query<ServiceTask>()
                    .Join(session.Query<ServiceEvent>(), st => st.Event.Id, e => e.Id, (st, e) => new { st, e })
                    .Where(h => h.e.Id == serviceEventId.Id)
                    .Select(h => h.st).ToList<ServiceTask, IServiceTask>();
            }
        }
               
        #endregion

        /// <summary>
        /// Gets the service tasks of the events of one event type for the device identified by
        /// customer location number and serial number.
        /// </summary>
        public IList<IServiceTask> GetServiceTasksByCustomerSerialNumberAndEventName(string customerLocationNumber, string serialNumber, string eventName)
        {
            using (var session = _dac.Open())
            {
                return session.Query<ServiceTask>()
                    .Where(st => st.Event.Device.Customer.LocationNumber == customerLocationNumber
                                 && st.Event.Device.SerialNumber == serialNumber
                                 && st.Event.EventType.Name == eventName)
                    .ToList()
                    .Cast<IServiceTask>()
                    .ToList();
            }
        }
    }
}
