using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate;
using VALTEMEX.Core;

namespace VALTEMEX.Data.Core.Interfaces
{
    /// <summary>
    /// One unit of work over the session: entity reads and writes, and raw SQL or stored procedures
    /// (sp) with parameters built by GetParameter.
    /// </summary>
    public interface IDataAccess : IDisposable
    {
        ISession Session { get; }

        IQueryable<T> Query<T>() where T : class, IEntity;

        T Read<T>(long id) where T : class, IEntity;

        long Save<T>(T entity) where T : class, IEntity;

        void Delete<T>(T entity) where T : class, IEntity;

        IParameter GetParameter(string name, object value);

        IParameter GetParameter(string name, object value, NHibernate.Type.IType type);

        int ExecuteNonQueryable(string sql, IList<IParameter> parameters = null, bool sp = false);

        DataTable Execute(string sql, IList<IParameter> parameters = null, bool sp = false);

        T ExecuteScalar<T>(string sql, IList<IParameter> parameters = null, bool sp = false);
    }

    /// <summary>
    /// Runs raw SQL or a stored procedure with parameters.
    /// </summary>
    public interface IDataExecuter
    {
        int ExecuteNonQueryable(string sql, IList<IParameter> parameters = null, bool isStoredProcedure = false);

        DataTable Execute(string sql, IList<IParameter> parameters = null, bool isStoredProcedure = false);

        T ExecuteScalar<T>(string sql, IList<IParameter> parameters = null, bool isStoredProcedure = false);
    }

    /// <summary>
    /// A named query or command parameter; Type may be null to let NHibernate infer it.
    /// </summary>
    public interface IParameter
    {
        string ParameterName { get; set; }

        object Value { get; set; }

        NHibernate.Type.IType Type { get; set; }
    }

    /// <summary>
    /// Reads and writes entities of type T through one session.
    /// </summary>
    public interface IEntityAccess<T> where T : class, IEntity
    {
        IQueryable<T> Query();

        T Read(long id);

        long Insert(T entity);

        void Delete(T entity);

        void Update(T entity);

        IList<T> List();

        void Merge(T entity);
    }
}
