/*
 * Gives a scope a fresh Guid that opens or joins the shared session on construction; Dispose
 * closes the session only if that Guid opened it.
 */
using System;
using VALTEMEX.Core;
using NHibernate;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    internal class NHibernateUnitOfWork : INHibernateUnitOfWork
    {
        private readonly IInternalSessionManager _sessionManager;
        private readonly Guid _objectId = Guid.NewGuid();

        public NHibernateUnitOfWork(IInternalSessionManager sessionManager)
        {
            this._sessionManager = sessionManager;
            this._sessionManager.OpenSession(this._objectId);
        }

        public ISession Session
        {
            // Reads the manager's current session on each access, so it is null once the session
            // has been closed.
            get { return this._sessionManager.GetSession(); }
        }

        public void Dispose()
        {
            this._sessionManager.CloseSession(_objectId);
        }
    }
}
