namespace PRIRONOR.TD.Contracts.Documents
{
    /// <summary>
    /// A single status; the flag set ServiceDocumentStatuses is used for filters.
    /// </summary>
    public enum ServiceDocumentStatus
    {
        InProgress = 0,

        Suspended = 1,

        Finished = 2,

        Cancelled = 3,

        // The states the DSM service reports for its document queue.

        /// <summary>Same as <see cref="Cancelled"/>.</summary>
        Canceled = Cancelled,

        Printed = 4,

        NotProcessed = 5,

        NotPrinted = 6
    }
}
