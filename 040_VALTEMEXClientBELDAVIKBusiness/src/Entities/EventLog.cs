/*
 * Records one logged event: its source, type, UTC timestamp, a string payload and a flag telling
 * whether it has been synced. All are plain auto-properties with no logic.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents an event log in the application.
    /// </summary>
    internal class EventLog : EntityBase<IEventLog>, IEventLog
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Validation always passes, so a default UtcDateStamp or null EventData is accepted.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IEventLog Members

        /// <inheritdoc/>
        public bool Synced { get; set; }

        /// <inheritdoc/>
        public string Source { get; set; }

        /// <inheritdoc/>
        public string Type { get; set; }

        /// <inheritdoc/>
        public DateTime UtcDateStamp { get; set; }

        /// <inheritdoc/>
        public string EventData { get; set; }

        #endregion IEventLog Members
    }
}
