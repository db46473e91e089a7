using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    /// <summary>
    /// Provides services for interacting with data session.
    /// </summary>
    internal class ExtendedSessionService : IExtendedSessionService {
        #region Fields
        /// <summary>
        /// Session lifetime is kept by the manager and keyed by the Guid passed to each call.
        /// </summary>
        private readonly ISessionManager _sessionManager;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor expecting injection of dependencies
        /// </summary>
        /// <param name="sessionManager"></param>
        public ExtendedSessionService(ISessionManager sessionManager) {
            _sessionManager = sessionManager;
        }
        #endregion

        #region IExtendedSessionService implementation
        /// <summary>
        /// Opens a new session
        /// </summary>
        public void OpenSession(Guid objectId) {
            // The same objectId must later be passed to CloseSession to end this session.
            _sessionManager.OpenSession(objectId);
        }

        /// <summary>
        /// Closes a session
        /// </summary>
        public void CloseSession(Guid objectId) {
            _sessionManager.CloseSession(objectId);
        }
        #endregion
    }
}
