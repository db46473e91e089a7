/*
 * One task within a service event, with a task type, a timestamp and a nullable Result.
 */
#region Using Statements
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceTask : DataEntityBase<IServiceTask>, IServiceTask
    {
        public virtual IServiceEvent Event { get; set; }
        public virtual ITaskType TaskType { get; set; }
        public virtual DateTime TimeStamp { get; set; }
        /// <summary>
        /// Despite its name, this is a nullable DateTime, not a System.TimeSpan duration.
        /// </summary>
        public virtual DateTime? TimeSpan { get; set; }
        public virtual bool? Result { get; set; }
    }
}
