/*
 * Provides one unit of work over the session manager's current session. Entity reads and writes go
 * through NHibernateEntityAccess, while raw SQL and stored procedures run as ADO.NET commands on
 * the session's connection, enlisted in its transaction. OpenSession must be called before most
 * other members, because they read _unitOfWork; VALTEMEXDataAccessComponent.Open makes this call.
 * Save and Delete ask the session manager to flush at once, so their SQL reaches the database
 * inside the open transaction. Dispose releases the unit of work.
 */
using VALTEMEX.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;
using NHibernate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate.Linq;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    internal class NHibernateDataAccess : IDataAccess, IDataExecuter
    {
        private readonly IInternalSessionManager _sessionManager;
        private INHibernateUnitOfWork _unitOfWork;
        /// <summary>
        /// Guards the lazy creation of the shared precise decimal type.
        /// </summary>
        public static object LockObject = new object();

        internal NHibernateDataAccess(IInternalSessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        internal INHibernateUnitOfWork OpenSession()
        {
            _unitOfWork = new NHibernateUnitOfWork(_sessionManager);
            return _unitOfWork;
        }

        /// <summary>
        /// Null before OpenSession and after Dispose.
        /// </summary>
        public ISession Session { get { return _unitOfWork != null ? _unitOfWork.Session : null; } }

        public void Dispose()
        {
            // A second Dispose call is harmless because the reference is cleared after the first.
            if (_unitOfWork != null)
            {
                _unitOfWork.Dispose();
            }
            _unitOfWork = null;
            Close();
        }

        public void Close()
        {
        }

        protected IEntityAccess<T> EntityAccess<T>() where T : class, IEntity
        {
            var session = _unitOfWork.Session;
            // Only a unit of work with no session reaches this throw; a missing unit of work fails
            // one line earlier with a NullReferenceException.
            if (session == null) throw new NHibernateSessionException();
            return new NHibernateEntityAccess<T>(session);
        }

        public int ExecuteNonQueryable(string sql, IList<IParameter> parameters, bool isStoredProcedure)
        {
            var command = _unitOfWork.Session.Connection.CreateCommand();
            // Enlisting puts the raw command in the session's current transaction, so it sees the
            // ORM's pending work and is committed or rolled back with it.
            _unitOfWork.Session.Transaction.Enlist(command);
            command.CommandType = isStoredProcedure
                                      ? CommandType.StoredProcedure
                                      : CommandType.Text;
            command.CommandText = sql;
            // The timeout is in seconds, so 300 gives each command five minutes.
            command.CommandTimeout = 300;
            if (parameters != null)
            {
                // Only the name and value are copied, so the provider infers the database type
                // from the value.
                foreach (var parameter in parameters)
                {

                    var sqlParameter = command.CreateParameter();
                    sqlParameter.ParameterName = parameter.ParameterName;
                    sqlParameter.Value = parameter.Value;
                    command.Parameters.Add(sqlParameter);
                }
            }
            // Returns the number of rows affected, as reported by the provider.
            return command.ExecuteNonQuery();
        }

        public DataTable Execute(string sql, IList<IParameter> parameters, bool isStoredProcedure)
        {
            var command = _unitOfWork.Session.Connection.CreateCommand();
            _unitOfWork.Session.Transaction.Enlist(command);
            command.CommandType = isStoredProcedure
                                      ? CommandType.StoredProcedure
                                      : CommandType.Text;
            command.CommandText = sql;
            command.CommandTimeout = 300;
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    var sqlParameter = command.CreateParameter();
                    sqlParameter.ParameterName = parameter.ParameterName;
                    sqlParameter.Value = parameter.Value;
                    command.Parameters.Add(sqlParameter);
                }
            }
            var table = new DataTable();
            var reader = command.ExecuteReader();
            // Loads the whole result set into memory before returning, so the table stays usable
            // after the data access is disposed.
            table.Load(reader);
            return table;
        }

        public T ExecuteScalar<T>(string sql, IList<IParameter> parameters, bool isStoredProcedure)
        {
            var command = _unitOfWork.Session.Connection.CreateCommand();
            _unitOfWork.Session.Transaction.Enlist(command);
            command.CommandType = isStoredProcedure
                                      ? CommandType.StoredProcedure
                                      : CommandType.Text;
            command.CommandText = sql;
            command.CommandTimeout = 300;
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    var sqlParameter = command.CreateParameter();
                    sqlParameter.ParameterName = parameter.ParameterName;
                    sqlParameter.Value = parameter.Value;
                    command.Parameters.Add(sqlParameter);
                }
            }
            // The raw result is unboxed straight to T, so T must match the returned type exactly.
            // An int result read as long throws InvalidCastException, and a DBNull result fails
            // for any T other than object.
            return (T)command.ExecuteScalar();
        }

        public IList<T> NamedQuery<T>(string queryName, IList<IParameter> parameters)
        {
            
            var query = _unitOfWork.Session.GetNamedQuery(queryName);
            query.SetTimeout(300);
            // Unlike the command methods, this loop needs parameters to be non-null.
            foreach (var parameter in parameters)
            {
                // Without an explicit type NHibernate infers one from the value. A type such as
                // GetPreciseDecimalType or a table-valued type fixes it instead.
                if (parameter.Type == null)
                {
                    query.SetParameter(parameter.ParameterName, parameter.Value);
                }
                else
                {
                    query.SetParameter(parameter.ParameterName, parameter.Value, parameter.Type);
                }
            }
            // Clearing detaches every entity the session holds, so results come back as fresh
            // instances; any changes not yet flushed are dropped.
            _unitOfWork.Session.Clear();
            return query.List<T>();
        }

        public IParameter GetParameter(string name, object value)
        {
            return new SqlParameter() { ParameterName = name, Value = value };
        }

        public IParameter GetStructuredParameter(string name, object value, string parameterTypeName)
        {
            return new SqlParameter() { ParameterName = name, Value = value };
        }

        public IParameter GetParameter(string name, object value, NHibernate.Type.IType type)
        {
            return new SqlParameter() { ParameterName = name, Value = value, Type = type};
        }

        private static NHibernate.Type.IType _preciesDecimalType;

        /// <summary>
        /// Built once under LockObject and shared by all instances. Decimal(25,9) matches the
        /// precision and scale that DecimalConvention gives mapped decimals.
        /// </summary>
        public NHibernate.Type.IType GetPreciseDecimalType()
        {
            if (_preciesDecimalType == null)
            {
                lock (LockObject)
                {
                    return _preciesDecimalType
                           ?? (_preciesDecimalType = NHibernate.Type.TypeFactory.Basic("Decimal(25,9)"));
                }
            }
            return _preciesDecimalType;
        }

        public IQueryable<T> Query<T>() where T : class, IEntity
        {
            return EntityAccess<T>().Query();
        }

        public void Delete<T>(T entity) where T : class, IEntity
        {
            EntityAccess<T>().Delete(entity);
            _sessionManager.FlushSession();
        }

        public long Save<T>(T entity) where T : class, IEntity
        {
            var entityAccess = EntityAccess<T>();
            long id = entity.Id;
            // An Id of zero or less marks a new entity. Id 0 is inserted and the generated key is
            // returned, while Id 17 is updated and 17 is returned.
            if (entity.Id <= 0)
            {
                id = entityAccess.Insert(entity);
            }
            else
            {
                entityAccess.Update(entity);
            }
            // Sessions here flush only on commit, so this pushes the insert or update to the
            // database now.
            _sessionManager.FlushSession();
            return id;
        }

        public T Read<T>(long id) where T : class, IEntity
        {
            return EntityAccess<T>().Read(id);
        }

        public IList<T> List<T>() where T : class, IEntity
        {
            return EntityAccess<T>().List();
        }

        public T Single<T>(Func<T, bool> func) where T : class, IEntity
        {
            // AsEnumerable loads every row of T and then filters in memory with the delegate.
            // Single throws unless exactly one row matches.
            return Query<T>().AsEnumerable().Where(func).Single();
        }

        public void Evict<T>(T entity) where T : class, IEntity
        {
            // Removes the instance from this session, then drops all second-level cache entries
            // for type T.
            _unitOfWork.Session.Evict(entity);
            _unitOfWork.Session.SessionFactory.Evict(typeof (T));
        }

    }
}
