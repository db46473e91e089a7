/*
 * Declares a contract with one operation, which stores a single event log entry.
 */
using Dapper;

namespace DSMApplication.Service.V1.DataAccess
{
	public interface IEventLogDataAccessService
	{
		void Insert(Entities.EventLog log);
	}
}
