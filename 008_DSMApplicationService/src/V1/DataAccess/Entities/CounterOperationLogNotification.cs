/*
 * MediatR notification published after each logged counter operation, carrying the operation's
 * fields one by one, with Value kept as text.
 */
using System;
using MediatR;

namespace DSMApplication.Service.V1.DataAccess.Entities
{
    public class CounterOperationLogNotification: INotification
    {
        public string CounterName { get; set; }
        public string Operation { get; set; }
        public DateTime UtcDateStamp { get; set; }
        public string Value { get; set; }
        public string EventData { get; set; }

        public override string ToString()
        {
            return $"name:{CounterName}, op:{Operation}, value:{Value}";
        }
    }
}
