/*
 * Keeps an NHibernate session and transaction in a SessionItem taken from the calling thread's
 * data slot. Ownership of each is keyed by a Guid, so nested callers share the outer session and
 * only the caller that opened or began it can commit, roll back or close it. The session factory
 * is built once per process from the configured mapping assembly and connection string. The usual
 * order is BeginTransaction, then the work, then Commit or Rollback, which also closes the session
 * when the same id opened it.
 */
using FluentNHibernate;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;
using NHibernate;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Threading;


namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{

    /// <summary>
    /// Holds the current session and transaction, together with the Guid of the caller that opened
    /// each.
    /// </summary>
    internal class SessionItem
    {
        public static SessionItem Current
        {
            get
            {
                // Uses a named thread data slot, so every thread gets its own SessionItem, created
                // on first access.
                var dataSlot = Thread.GetNamedDataSlot("CurrentSessionItem");
                var currentSessionItem = (SessionItem)Thread.GetData(dataSlot);
                if (currentSessionItem == null)
                {
                    currentSessionItem = new SessionItem();
                    Thread.SetData(dataSlot, currentSessionItem);
                }
                return currentSessionItem;
            }
        }

        public ISession Session { get; set; }
        public ITransaction Transaction { get; set; }
        public Guid OpenedObjectId { get; set; }
        public Guid TransactionObjectId { get; set; }
    }

    internal class NHibernateInternalSessionManager : IInternalSessionManager
    {
        private readonly IDataConfigurationReader _dataConfigurationReader;

        public NHibernateInternalSessionManager(IDataConfigurationReader dataConfigurationReader)
        {
            _dataConfigurationReader = dataConfigurationReader;
        }


        private static readonly object _factorylock = new object();
        /// <summary>
        /// One factory per process, built lazily under _factorylock on first use.
        /// </summary>
        private static ISessionFactory _sf;

        private ISessionFactory SessionFactory
        {
            get
            {
                lock (_factorylock)
                {
                    if (_sf != null) return _sf;

                    var configData = _dataConfigurationReader.GetConfiguration();

                    var assembly = Assembly.Load(configData.OrmMappingAssembly);
                    // Loads the mapping assembly by name. Its exported types in
                    // OrmMappingNamespace become fluent mappings, added alongside any hbm mappings
                    // and the conventions in DecimalConvention's assembly.
                    var types =
                        assembly.GetExportedTypes().Where(x => x.Namespace == configData.OrmMappingNamespace).ToList();
                    _sf =
                        Fluently.Configure()
                                .Database(MsSqlConfiguration.MsSql2008.ConnectionString(configData.ConnectionString))
                                .Cache(x => x.UseQueryCache())
                                .Mappings(m =>
                                              {
                                                  types.ForEach(t => m.FluentMappings.Add(t));
                                                  m.HbmMappings.AddFromAssembly(assembly);
                                                  m.FluentMappings.Conventions.AddFromAssemblyOf<DecimalConvention>();
                                              })
                                              .BuildConfiguration().SetInterceptor(new LoggingInterceptor()).BuildSessionFactory();

                    return _sf;
                }
            }

        }

        private SessionItem _currentSessionItem;

        private SessionItem CurrentSessionItem
        {
            get
            {
                // Captures the SessionItem of the thread that first reads this property and reuses
                // it for the life of this instance.
                return _currentSessionItem ?? (_currentSessionItem = SessionItem.Current);
            }
        }

        public void OpenSession(Guid objectId)
        {
            // Opens a new session when none exists, or when the caller that opened the current one
            // asks again. Any other id leaves the existing session in place, so nested callers
            // share it.
            if (CurrentSessionItem.Session == null || CurrentSessionItem.OpenedObjectId == objectId)
            {
                CurrentSessionItem.Session = SessionFactory.OpenSession();
                // With Commit flush mode, changes are written only at commit or on an explicit
                // FlushSession.
                CurrentSessionItem.Session.FlushMode = FlushMode.Commit;
                CurrentSessionItem.OpenedObjectId = objectId;
            }
        }

        public bool SessionExists()
        {
            return CurrentSessionItem.Session != null;
        }

        public ISession GetSession()
        {
            return CurrentSessionItem.Session;
        }

        public void FlushSession()
        {
            if (CurrentSessionItem.Session != null)
                CurrentSessionItem.Session.Flush();
        }

        public void BeginTransaction(Guid objectId)
        {
            // Opens a session first when none exists, owned by the same id.
            if (!SessionExists()) OpenSession(objectId);
            // Follows the same ownership rule as OpenSession: only the first caller, or that same
            // caller again, starts a transaction.
            if (CurrentSessionItem.Transaction == null || CurrentSessionItem.TransactionObjectId == objectId)
            {
                CurrentSessionItem.Transaction = CurrentSessionItem.Session.BeginTransaction();
                CurrentSessionItem.TransactionObjectId = objectId;
            }
        }

        public void Commit(Guid objectId)
        {
            // Ignores calls from any id other than the transaction owner, so inner callers cannot
            // end an outer transaction.
            if (CurrentSessionItem.TransactionObjectId != objectId)
                return;

            FlushSession();
            // Skips Commit for a transaction that has already finished, but still clears it and
            // closes the session.
            if (CurrentSessionItem.Transaction != null && !CurrentSessionItem.Transaction.WasRolledBack && !CurrentSessionItem.Transaction.WasCommitted)
                CurrentSessionItem.Transaction.Commit();
            CurrentSessionItem.Transaction = null;
            CloseSession(objectId);
        }

        public void Rollback(Guid objectId)
        {
            if (CurrentSessionItem.TransactionObjectId != objectId)
                return;

            if (CurrentSessionItem.Transaction != null && !CurrentSessionItem.Transaction.WasRolledBack)
                CurrentSessionItem.Transaction.Rollback();
            CurrentSessionItem.Transaction = null;
            CloseSession(objectId);
        }

        public void CloseSession(Guid objectId)
        {
            // Only the opener closes the session; for any other id the session stays open and set.
            if (CurrentSessionItem.OpenedObjectId == objectId)
            {
                if (CurrentSessionItem.Session != null)
                    CurrentSessionItem.Session.Close();
                CurrentSessionItem.Session = null;
            }
        }

    }
}
