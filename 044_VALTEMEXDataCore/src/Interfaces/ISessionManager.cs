using System;
using NHibernate;

namespace VALTEMEX.Data.Core.Interfaces
{
    /// <summary>
    /// Opens and closes the thread's shared session; only the object id that opened it closes it.
    /// </summary>
    public interface ISessionManager
    {
        void OpenSession(Guid objectId);

        void CloseSession(Guid objectId);
    }

    /// <summary>
    /// Begins, commits and rolls back the thread's shared transaction; only the object id that began it ends it.
    /// </summary>
    public interface ITransactionManager
    {
        void BeginTransaction(Guid objectId);

        void Commit(Guid objectId);

        void Rollback(Guid objectId);

        void Close(Guid objectId);
    }

    /// <summary>
    /// The session and transaction of the current thread, owned by the object id that opened them.
    /// </summary>
    public interface IInternalSessionManager
    {
        void OpenSession(Guid objectId);

        bool SessionExists();

        ISession GetSession();

        void FlushSession();

        void BeginTransaction(Guid objectId);

        void Commit(Guid objectId);

        void Rollback(Guid objectId);

        void CloseSession(Guid objectId);
    }

    /// <summary>
    /// A share of the thread's session; disposing it closes the session only if this unit opened it.
    /// </summary>
    public interface INHibernateUnitOfWork : IDisposable
    {
        ISession Session { get; }
    }
}
