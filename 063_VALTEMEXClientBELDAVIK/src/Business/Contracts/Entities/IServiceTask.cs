/*
 * A typed task logged against a service event at a timestamp.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Core;
    using System;

    #endregion

    public interface IServiceTask : IEntity<IServiceTask>
    {
        IServiceEvent Event { get; set; }

        ITaskType TaskType { get; set; }

        DateTime TimeStamp { get; set; }

        /// <summary>
        /// Despite its name, this is a nullable DateTime, not a duration.
        /// </summary>
        DateTime? TimeSpan { get; set; }

        bool? Result { get; set; }
    }
}
