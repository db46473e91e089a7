/*
 * Records one task within a service event, with its type, timestamp, an optional second date and
 * time, and an optional result.
 */
using System;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IServiceTask; Validate accepts every instance.
    /// </summary>
    internal class ServiceTask : EntityBase<IServiceTask>, IServiceTask
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Nothing is checked, so a null Event or TaskType passes.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IServiceTask Members

        public IServiceEvent Event { get; set; }
        public ITaskType TaskType { get; set; }
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// Despite its name, TimeSpan is a nullable DateTime, not a System.TimeSpan duration.
        /// </summary>
        public DateTime? TimeSpan { get; set; }
        /// <summary>
        /// Nullable, so a task can be passed, failed or without result.
        /// </summary>
        public bool? Result { get; set; }

        #endregion IServiceTask Members
    }
}
