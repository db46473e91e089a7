/*
 * Exposes transaction control by forwarding each call, with the caller's Guid, to the internal
 * session manager, which uses that id to decide whether the caller owns the transaction or
 * session.
 */
using System;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    internal class NHibernateTransactionManager : ITransactionManager
    {
        private readonly IInternalSessionManager _internalSessionManager;

        public NHibernateTransactionManager(IInternalSessionManager internalSessionManager)
        {
            _internalSessionManager = internalSessionManager;
        }

        public void BeginTransaction(Guid objectId)
        {
            _internalSessionManager.BeginTransaction(objectId);
        }

        public void Commit(Guid objectId)
        {
            _internalSessionManager.Commit(objectId);
        }

        public void Rollback(Guid objectId)
        {
            _internalSessionManager.Rollback(objectId);
        }

        /// <summary>
        /// Closes the session only if this id opened it.
        /// </summary>
        public void Close(Guid objectId)
        {
            _internalSessionManager.CloseSession(objectId);
        }
    }
}
