namespace DSMServiceDocuments.DocumentTransfer.Session
{
    /// <summary>
    /// Starts and ends an upload session.
    /// </summary>
    public interface ISessionIdProvider
    {
        void CreateSessionId();

        void ClearSessionId();
    }
}
