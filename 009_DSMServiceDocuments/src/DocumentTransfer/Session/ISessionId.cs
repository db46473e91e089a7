namespace DSMServiceDocuments.DocumentTransfer.Session
{
    /// <summary>
    /// The id of the current upload session, or null outside a session.
    /// </summary>
    public interface ISessionId
    {
        string SessionId { get; }
    }
}
