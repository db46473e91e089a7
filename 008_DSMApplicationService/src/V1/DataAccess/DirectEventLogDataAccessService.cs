/*
 * Writes event log entities to SQL Server using the Dapper.Contrib Insert extension, over a
 * connection opened by the base class. If the entity's timestamp is left at its default value, it
 * is set to the current UTC time before the insert.
 */
using System;
using System.Data.SqlClient;
using Castle.Core.Logging;
using Dapper.Contrib.Extensions;
using DSMApplication.Service.V1.DataAccess.Entities;
using VALTEMEX.Data.Core;

namespace DSMApplication.Service.V1.DataAccess
{
    public class DirectEventLogDataAccessService : DirectDataAccessService, IEventLogDataAccessService
    {
        private static readonly DateTime EmptyDate = new DateTime();
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public DirectEventLogDataAccessService(IDataConfigurationReader dataConfigurationReader) : base(
            dataConfigurationReader)
        {
        }

        public void Insert(Entities.EventLog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException(nameof(log));
            }
            using (SqlConnection con = OpenConnection())
            {
                // Only the exact default DateTime (zero ticks) counts as unset; any other value,
                // even a very old one, is stored unchanged.
                log.UtcDateStamp = log.UtcDateStamp == EmptyDate ? DateTime.UtcNow : log.UtcDateStamp;
                con.Insert(log);
            }
        }
    }
}
