/*
 * Holds one upload session id: CreateSessionId replaces it with a new GUID string, and
 * ClearSessionId sets it back to null.
 */
using System;

namespace DSMServiceDocuments.DocumentTransfer.Session
{
    public class UploadSessionIdProvider : ISessionId, ISessionIdProvider
    {
        public string SessionId { get; private set; }

        public void CreateSessionId()
        {
            SessionId = Guid.NewGuid().ToString();
        }

        public void ClearSessionId()
        {
            SessionId = null;
        }
    }
}
