/*
 * Holds one activity log entry: the service tool it came from, a message, the area it occurred in,
 * a time stamp and an error flag. Validate accepts every instance.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class ActivityLog : EntityBase<IActivityLog>, IActivityLog
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult {IsValid=true};
        }

        public IServiceTool ServiceTool { get; set; }

        public string Message { get; set; }

        public string AreaOccurred { get; set; }

        public DateTime TimeStamp { get; set; }

        public bool IsError { get; set; }
    }
}
