using System;

namespace DSMSync.Processes.StiPrintoutDefinition
{
    /// <summary>
    /// A failure of the printout definition download: the sync error with its message and
    /// exception (the downloader has no message key of its own).
    /// </summary>
    public class ErrorEventArgs : Events.ErrorEventArgs
    {
        public ErrorEventArgs(string message, Exception exception)
            : base(message, null, exception)
        {
        }
    }

    /// <summary>
    /// Progress of one package download: Progress out of Total, with the text to show.
    /// </summary>
    public class FileProgressEventArgs : EventArgs
    {
        public FileProgressEventArgs(int progress, int total, string message)
        {
            Progress = progress;
            Total = total;
            Message = message;
        }

        public int Progress { get; }

        public int Total { get; }

        public string Message { get; }
    }
}
