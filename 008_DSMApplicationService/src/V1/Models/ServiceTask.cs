/*
 * Maps service tasks between this serializable model and the remote task process. The entity
 * constructor copies a stored task, Add saves this task against an event given by its numeric id,
 * and Get lists the tasks for a customer, serial number and event name.
 */
namespace DSMApplication.Service.V1.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Core;
	using VALTEMEX.Service.Proxy;

	[DataContract]
    public class ServiceTask
    {
        [DataMember]
        public string TaskName { set; get; }
        [DataMember]
        public DateTime TimeStamp { set; get; }
        /// <summary>
        /// Despite its name, this is a nullable DateTime, copied straight to and from the entity.
        /// </summary>
        [DataMember]
        public DateTime? TimeSpan { set; get; }
        [DataMember]
        public bool? Result { set; get; }

        public ServiceTask()
        {
        }

        /// <summary>
        /// A null entity leaves every property at its default; otherwise the name comes from the
        /// task type.
        /// </summary>
        public ServiceTask(IServiceTask serviceTask)
        {
            if (serviceTask == null)
            {
                return;
            }

            TaskName = serviceTask.TaskType.Name;
            TimeStamp = serviceTask.TimeStamp;
            TimeSpan = serviceTask.TimeSpan;
            Result = serviceTask.Result;
        }

        /// <summary>
        /// Opens its own session and loads the event again by id, so it can be called with only the
        /// id that ServiceEvent.Add produced.
        /// </summary>
        public void Add(int eventId)
        {
            var proxy = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();

            try
            {
                proxy.Call(x => x.OpenSession());
                var taskP = Proxy.Current.Factory.CreateProxy<IServiceTaskProcess>();
                var serviceTask = taskP.Call(x => x.InitializeServiceTask());
                var taskTypeP = Proxy.Current.Factory.CreateProxy<ITaskTypeProcess>();
                // Resolves the task type by TaskName, so a name unknown to the process leaves
                // whatever GetTaskTypeByName returns for that name.
                serviceTask.TaskType = taskTypeP.Call(x => x.GetTaskTypeByName(TaskName));
                var eventP = Proxy.Current.Factory.CreateProxy<IServiceEventProcess>();
                serviceTask.Event = eventP.Call(x => x.GetServiceEvent(new Identifier<IServiceEvent>(eventId)));
                serviceTask.TimeSpan = TimeSpan;
                serviceTask.TimeStamp = TimeStamp;
                serviceTask.Result = Result;
                taskP.Call(x => x.SaveServiceTask(serviceTask, true));
            }
            finally
            {
                proxy.Call(x => x.CloseSession());
            }
        }

        /// <summary>
        /// Unlike Add, this opens no session around the call.
        /// </summary>
        internal static List<ServiceTask> Get(string customerId, string serialNumber, string eventName)
        {
            return
                DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceTaskProcess>()
                    .Call(x => x.GetServiceTasksByCustomerSerialNumberAndEventName(customerId, serialNumber, eventName))
                    .Select(x => new ServiceTask(x)).ToList();
        }
    }
}
