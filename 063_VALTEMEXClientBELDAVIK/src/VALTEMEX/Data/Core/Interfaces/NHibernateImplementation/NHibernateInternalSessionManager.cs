/*
 * Manages one NHibernate session and transaction per SessionItem and tracks ownership by Guid. The
 * id that first opens the session or begins the transaction owns it, later callers with other ids
 * share it, and only the owner's id can commit, roll back or close. The session factory is static,
 * built once and shared by all instances. Sessions use FlushMode.Commit, so changes reach the
 * database on Commit or FlushSession. For example, a unit of work with id A opens the session and
 * id B begins the transaction; Commit(B) commits but leaves the session open until
 * CloseSession(A).
 */
using System;
using System.Linq;
using System.Reflection;
using VALTEMEX.Core;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using ICfg = NHibernate.Cfg;


namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    internal class NHibernateInternalSessionManager : IInternalSessionManager
    {
        private readonly IDataConfigurationReader dataConfigurationReader;
        private SessionItem currentSessionItem;
        private static readonly object factorylock = new object();
        private static NHibernate.ISessionFactory sf;

        private NHibernate.ISessionFactory SessionFactory
        {
            get
            {
                // The whole getter runs under the lock, so concurrent first callers build the
                // factory once, and later calls still take the lock.
                lock (factorylock) {
                    if (sf != null) { return sf; }
                    IDataConfiguration configData = dataConfigurationReader.GetConfiguration();
                    Assembly asm = Assembly.Load(configData.OrmMappingAssembly);
                    // Only exported types in the configured namespace become fluent mappings; hbm
                    // mappings are taken from the whole assembly.
                    var types =
                        asm.GetExportedTypes().Where(x => x.Namespace == configData.OrmMappingNamespace).ToList();
                    sf = Fluently.Configure()
                                 .Database(MsSqlConfiguration.MsSql2008.ConnectionString(configData.ConnectionString))
                                 .Cache(x => { x.UseQueryCache(); })
                                 .Mappings(
                                     m =>
                                     {
                                         types.ForEach(t => m.FluentMappings.Add(t));
                                         m.HbmMappings.AddFromAssembly(asm);
                                         m.FluentMappings.Conventions.AddFromAssemblyOf<DecimalConvention>();
                                     })
                                 .BuildConfiguration()
                                 .SetInterceptor(new LoggingInterceptor())
                                 .BuildSessionFactory();
                    return sf;
                }
            }
        }

        private SessionItem CurrentSessionItem
        {
            // Caches the first SessionItem.Current it sees, so this instance keeps using that item
            // afterwards.
            get { return currentSessionItem ?? (currentSessionItem = SessionItem.Current); }
        }

        public NHibernateInternalSessionManager(IDataConfigurationReader dataConfigurationReader)
        {
            this.dataConfigurationReader = dataConfigurationReader;
        }

        public void OpenSession(Guid objectId)
        {
            // When the owning id calls again, a new session replaces the stored one and the owner
            // stays the same.
            if (CurrentSessionItem.Session == null || CurrentSessionItem.OpenedObjectId == objectId)
            {
                CurrentSessionItem.Session = SessionFactory.OpenSession();
                CurrentSessionItem.Session.FlushMode = NHibernate.FlushMode.Commit;
                CurrentSessionItem.OpenedObjectId = objectId;
            }
        }

        public bool SessionExists()
        {
            return (CurrentSessionItem.Session != null);
        }

        public NHibernate.ISession GetSession()
        {
            return CurrentSessionItem.Session;
        }

        public void FlushSession()
        {
            if (CurrentSessionItem.Session != null) { CurrentSessionItem.Session.Flush(); }
        }

        public void BeginTransaction(Guid objectId)
        {
            // Opening with the same id makes this caller own the session as well, so its Commit or
            // Rollback also closes it.
            if (!SessionExists())
            {
                OpenSession(objectId);
            }
            if (CurrentSessionItem.Transaction == null || CurrentSessionItem.TransactionObjectId == objectId)
            {
                CurrentSessionItem.Transaction = CurrentSessionItem.Session.BeginTransaction();
                CurrentSessionItem.TransactionObjectId = objectId;
            }
        }

        public void Commit(Guid objectId)
        {
            if (CurrentSessionItem.TransactionObjectId != objectId) { return; }
            FlushSession();
            if (CurrentSessionItem.Transaction != null && !CurrentSessionItem.Transaction.WasRolledBack
                && !CurrentSessionItem.Transaction.WasCommitted)
            {
                CurrentSessionItem.Transaction.Commit();
            }
            // Clearing the transaction lets the next BeginTransaction from any id start one;
            // TransactionObjectId keeps the old id until then.
            CurrentSessionItem.Transaction = null;
            CloseSession(objectId);
        }

        public void Rollback(Guid objectId)
        {
            if (CurrentSessionItem.TransactionObjectId != objectId) { return; }
            if (CurrentSessionItem.Transaction != null && !CurrentSessionItem.Transaction.WasRolledBack)
            {
                CurrentSessionItem.Transaction.Rollback();
            }
            CurrentSessionItem.Transaction = null;
            CloseSession(objectId);
        }

        public void CloseSession(Guid objectId)
        {
            if (CurrentSessionItem.OpenedObjectId == objectId)
            {
                if (CurrentSessionItem.Session != null) { CurrentSessionItem.Session.Close(); }
                CurrentSessionItem.Session = null;
            }
        }
    }
}
