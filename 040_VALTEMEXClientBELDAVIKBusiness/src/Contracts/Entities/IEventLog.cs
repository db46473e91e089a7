namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Event log interface.
    /// </summary>
    public interface IEventLog : IEntity<IEventLog>, IValidate
    {
        /// <summary>
        /// Gets or sets a value indicating whether this message has been already synchronized.
        /// </summary>
        bool Synced
        {
            // Set once the entry has been sent, so that it is not uploaded twice.
            get; set;
        }

        /// <summary>
        /// Gets or sets the event source.
        /// </summary>
        string Source
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the event type.
        /// </summary>
        string Type
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the event UTC date stamp.
        /// </summary>
        DateTime UtcDateStamp
        {
            // Stored in UTC; convert to local time only for display.
            get; set;
        }

        /// <summary>
        /// Gets or sets the event specific data serialized in JSON.
        /// </summary>
        string EventData
        {
            // JSON text; its shape depends on Type and Source.
            get; set;
        }
    }
}
