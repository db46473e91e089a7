/*
 * Declares one task within a service event: its task type, time stamp and optional result.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ServiceTask entity.
    /// </summary>
    public interface IServiceTask : IEntity, IEntity<IServiceTask>
    {
        IServiceEvent Event { get; set; }
        ITaskType TaskType { get; set; }
        DateTime TimeStamp { get; set; }
        /// <summary>
        /// TimeSpan holds a nullable DateTime, not a System.TimeSpan.
        /// </summary>
        DateTime? TimeSpan { get; set; }
        bool? Result { get; set; }
    }
}
