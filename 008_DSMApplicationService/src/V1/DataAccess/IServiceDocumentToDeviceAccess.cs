/*
 * Declares a batch lookup of service document devices for several queue identifiers at once,
 * returned in a read-only dictionary keyed by queue identifier.
 */
using System.Collections.Generic;
using Dapper;
using DSMApplication.Service.V1.DataAccess.Entities;

namespace DSMApplication.Service.V1.DataAccess
{
	public interface IServiceDocumentToDeviceAccess
	{
		IReadOnlyDictionary<int, IReadOnlyCollection<ServiceDocumentDevice>> GetDevicesByQueue(int[] queueIds);
	}
}
