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

        Cancelled = 3
    }
}
