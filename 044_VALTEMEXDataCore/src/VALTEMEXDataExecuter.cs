/*
 * Runs raw SQL or stored procedures through a short-lived data access per call: it opens one, runs
 * the command and disposes it before returning.
 */
using System.Collections.Generic;
using System.Data;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Data.Core
{
    internal class VALTEMEXDataExecuter : IDataExecuter
    {
        private readonly IDataAccessComponent _dac;

        public VALTEMEXDataExecuter(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public int ExecuteNonQueryable(string sql, IList<IParameter> parameters = null, bool isStoredProcedure = false)
        {
            using (var dataAccess = _dac.Open())
            {
                // The cast works only because Open returns an object that also implements
                // IDataExecuter, as NHibernateDataAccess does. Any other IDataAccess throws
                // InvalidCastException.
                return ((IDataExecuter)dataAccess).ExecuteNonQueryable(sql, parameters, isStoredProcedure);
            }
        }

        public DataTable Execute(string sql, IList<IParameter> parameters = null, bool isStoredProcedure = false)
        {
            using (var dataAccess = _dac.Open())
            {
                // The DataTable is fully loaded before disposal, so it remains valid for the
                // caller.
                return ((IDataExecuter)dataAccess).Execute(sql, parameters, isStoredProcedure);
            }
        }

        public T ExecuteScalar<T>(string sql, IList<IParameter> parameters = null, bool isStoredProcedure = false)
        {
            using (var dataAccess = _dac.Open())
            {
                return ((IDataExecuter)dataAccess).ExecuteScalar<T>(sql, parameters, isStoredProcedure);
            }
        }
    }
}
