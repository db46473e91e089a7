using System;

namespace SAP.Supportability
{
    /// <summary>
    /// Thrown when an upload of logs or traces fails; <see cref="UploadResult"/> holds the server status and hint.
    /// </summary>
    public class SupportabilityException : Exception, ISupportabilityException
    {
        public SupportabilityException(string message)
            : base(message)
        {
        }

        public SupportabilityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public IUploadResult UploadResult { get; set; }
    }
}
