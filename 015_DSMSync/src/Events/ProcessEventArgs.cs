using System;

namespace DSMSync.Events
{
    /// <summary>
    /// MessageKey and Message travel together in every sync event.
    /// </summary>
    public class BaseEventArgs : EventArgs
    {
        public BaseEventArgs(string message, string key)
        {
            Message = message;
            MessageKey = key;
        }

        public string MessageKey { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// Current counts the items done so far, out of Maximum.
    /// </summary>
    public class ProgressEventArgs : BaseEventArgs
    {
        public int Current { get; private set; }

        public int Maximum { get; private set; }

        public ProgressEventArgs(int current, int max, string message, string key)
            : base(message, key)
        {
            Current = current;
            Maximum = max;
        }
    }
}
