using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures an ActivityLog object implements.
    /// </summary>
    public interface IActivityLog : IEntity<IActivityLog>
    {
        /// <summary>
        /// Gets or sets the ServiceTool.
        /// </summary>
        IServiceTool ServiceTool { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Gets or sets the area occurred.
        /// </summary>
        string AreaOccurred { get; set; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is error.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is error; otherwise, <c>false</c>.
        /// </value>
        bool IsError { get; set; }
    }
}
