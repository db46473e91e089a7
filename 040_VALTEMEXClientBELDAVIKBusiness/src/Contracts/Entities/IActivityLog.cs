/*
 * Declares an activity log entry recorded against a service tool: a message, the area where it
 * occurred, a timestamp, and a flag marking errors.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the ActivityLog entity.
    /// </summary>
    public interface IActivityLog : IEntity<IActivityLog>, IValidate
    {
        IServiceTool ServiceTool { get; set; }
        string Message { get; set; }
        string AreaOccurred { get; set; }
        DateTime TimeStamp { get; set; }
        bool IsError { get; set; }
    }
}
