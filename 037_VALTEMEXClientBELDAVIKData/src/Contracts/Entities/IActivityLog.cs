/*
 * Activity log entry linked to an IServiceTool, holding a message, the area where it occurred, a
 * timestamp and an error flag.
 */
using VALTEMEX.Core;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IActivityLog : IEntity, IEntity<IActivityLog>
    {
        IServiceTool ServiceTool { get; set; }
        string Message { get; set; }
        string AreaOccurred { get; set; }
        DateTime TimeStamp { get; set; }
        bool IsError { get; set; }
    }
}
