/*
 * Records one event on a device: the event type, a timestamp, an optional result, a sequence
 * number, the technician id, a file and a document location, with an optional server id.
 */
using System;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind IServiceEvent; Validate accepts every instance.
    /// </summary>
    internal class ServiceEvent : EntityBase<IServiceEvent>, IServiceEvent
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Nothing is checked, so a null Device or EventType still passes.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IServiceEvent Members

        public IDevice Device { get; set; }
        public IEventType EventType { get; set; }
        /// <summary>
        /// Null when no server id has been set.
        /// </summary>
        public long? ServerId { get; set; }
        public DateTime TimeStamp { get; set; }
        public string File { get; set; }
        /// <summary>
        /// Nullable bool, so a result can be true, false or not yet known.
        /// </summary>
        public bool? Result { get; set; }
        /// <summary>
        /// A plain int; nothing here enforces its order or uniqueness.
        /// </summary>
        public int SequenceNumber { get; set; }
        public string TechnicianId { get; set; }
        public string DocumentLocation { get; set; }

        #endregion IServiceEvent Members
    }
}
