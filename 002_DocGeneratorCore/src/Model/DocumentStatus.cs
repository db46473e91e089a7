namespace DocGenerator.Core.Model
{
    /// <summary>
    /// How a document was opened: without a device (None), as a new one, to resume a suspended one,
    /// as a new one copied from an earlier one (NewFrom), or read-only once released.
    /// </summary>
    public enum DocumentStatus
    {
        None,
        New,
        ResumeSuspended,
        NewFrom,
        Released
    }
}
