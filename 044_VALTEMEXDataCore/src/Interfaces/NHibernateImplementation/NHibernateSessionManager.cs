/*
 * Public session manager that exposes only opening and closing and forwards both to the internal
 * manager. The Guid marks the owner, so only the caller that opened a session closes it.
 */
using System;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    internal class NHibernateSessionManager : ISessionManager
    {
        private readonly IInternalSessionManager _internalSessionManager;
        public NHibernateSessionManager(IInternalSessionManager internalSessionManager)
        {
            _internalSessionManager = internalSessionManager;
        }

        public void OpenSession(Guid objectId)
        {
            _internalSessionManager.OpenSession(objectId);
        }

        public void CloseSession(Guid objectId)
        {
            _internalSessionManager.CloseSession(objectId);
        }

    }
}
