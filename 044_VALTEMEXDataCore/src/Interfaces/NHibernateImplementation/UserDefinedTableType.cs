using System;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    /// <summary>
    /// NHibernate type of a table-valued parameter: the DataTable goes to SQL Server as a structured
    /// value of the named user-defined table type.
    /// </summary>
    public class UserDefinedTableType : ImmutableType
    {
        private readonly string _typeName;

        /// <summary>
        /// DbType.Object only seeds the base type; Set overwrites the parameter's SqlDbType on
        /// every call.
        /// </summary>
        public UserDefinedTableType(string typeName) : base(new SqlType(DbType.Object))
        {
            _typeName = typeName;
        }

        public override string Name
        {
            get { return _typeName; }
        }

        public override Type ReturnedClass
        {
            get { return typeof(DataTable); }
        }

        public override void Set(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            // The cast throws InvalidCastException for any provider other than
            // System.Data.SqlClient.
            var parameter = (System.Data.SqlClient.SqlParameter)cmd.Parameters[index];
            // SQL Server needs both Structured and TypeName for a table-valued parameter; the name
            // must match an existing table type.
            parameter.SqlDbType = SqlDbType.Structured;
            parameter.TypeName = _typeName;
            parameter.Value = value;
        }

        public override object Get(DbDataReader rs, int index, ISessionImplementor session)
        {
            // This type only writes parameters; reading a value back always throws.
            throw new NotSupportedException("A table-valued parameter cannot be read back.");
        }

        public override object Get(DbDataReader rs, string name, ISessionImplementor session)
        {
            throw new NotSupportedException("A table-valued parameter cannot be read back.");
        }
    }
}
