using System;

namespace SAP.Supportability
{
    /// <summary>
    /// Basic implementation of supportability exception.
    /// </summary>
    public interface ISupportabilityException
    {
        /// <summary>
        /// Upload result.
        /// </summary>
        IUploadResult UploadResult { get; }

        /// <summary>
        /// Inner exception
        /// </summary>
        Exception InnerException { get; }

        /// <summary>
        /// Gets the exception message
        /// </summary>
        string Message { get; }
    }

    /// <summary>
    /// Represents an upload result.
    /// </summary>
    public interface IUploadResult
    {
        /// <summary>
        /// Response status code returned by Supportability server upon receiving the uploaded traces and logs.
        /// </summary>
        int ResponseStatusCode { get; }

        /// <summary>
        /// Hint string returned by Supportability server upon receiving the uploaded traces and logs.
        /// </summary>
        string Hint { get; }
    }
}
