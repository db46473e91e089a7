/*
 * Opens and closes a session identified by a Guid.
 */
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IExtendedSessionService
    {
        /// <summary>
        /// The Guid is the only link between an open and its close.
        /// </summary>
        void OpenSession(Guid objectId);

        void CloseSession(Guid objectId);
    }
}
