namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;

    /// <summary>
    /// Extended session service interface contract.
    /// </summary>
    public interface IExtendedSessionService
    {
        /// <summary>
        /// Opens the a session.
        /// </summary>
        /// <param name="objectId">The object identifier.</param>
        void OpenSession(Guid objectId);

        /// <summary>
        /// Closes the session.
        /// </summary>
        /// <param name="objectId">The object identifier.</param>
        void CloseSession(Guid objectId);
    }
}
