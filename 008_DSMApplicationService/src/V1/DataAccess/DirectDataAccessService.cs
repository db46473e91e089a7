/*
 * Base class for the data access services. It holds the configuration reader, rejecting null, and
 * gives each caller a new SqlConnection built from the connection string read at that moment.
 */
using System;
using System.Data.SqlClient;
using VALTEMEX.Data.Core;

namespace DSMApplication.Service.V1.DataAccess
{
    public abstract class DirectDataAccessService
    {
        private readonly IDataConfigurationReader _dataConfigurationReader;

        protected DirectDataAccessService(IDataConfigurationReader dataConfigurationReader)
        {
            _dataConfigurationReader = dataConfigurationReader ?? throw new ArgumentNullException(nameof(dataConfigurationReader));
        }

        /// <summary>
        /// The connection is returned unopened, and Dapper opens and closes it around each call.
        /// </summary>
        protected SqlConnection OpenConnection()
        {
            var configuration = _dataConfigurationReader.GetConfiguration();

            return new SqlConnection(configuration.ConnectionString);
        }
    }
}
