using System;

namespace DSMSync.Events
{
    /// <summary>
    /// Carries the exception that stopped a process, along with the message.
    /// </summary>
    public class ErrorEventArgs : BaseEventArgs
    {
        public Exception Exception { get; private set; }

        public ErrorEventArgs(string message, string key, Exception exception)
            : base(message, key)
        {
            Exception = exception;
        }
    }
}
