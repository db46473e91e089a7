/*
 * Intercepts each SQL statement NHibernate prepares and returns it unchanged.
 */
using NHibernate;
using NHibernate.SqlCommand;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    public class LoggingInterceptor : EmptyInterceptor
    {
        public override SqlString OnPrepareStatement(SqlString sql)
        {
            return sql;
        }
    }
}
