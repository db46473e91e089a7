/*
 * Holds one logged activity entry: a message, the area it occurred in, a time stamp, an error flag
 * and the service tool it concerns. Every property is a plain virtual auto-property with no
 * checks, so any value, null strings included, is stored as given.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ActivityLog : DataEntityBase<IActivityLog>, IActivityLog
    {
        #region Properties Implementation

        /// <summary>
        /// Numeric key of the entry; it stays at 0 until something assigns it.
        /// </summary>
        public virtual long ActivityLogId { get; set; }

        public virtual IServiceTool ServiceTool { get; set; }

        public virtual String Message { get; set; }

        public virtual String AreaOccurred { get; set; }

        public virtual DateTime TimeStamp { get; set; }

        public virtual bool IsError { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ActivityLog() { }
    }
}
