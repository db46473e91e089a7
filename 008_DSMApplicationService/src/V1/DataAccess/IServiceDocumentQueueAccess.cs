/*
 * Declares read access to service document queue entries, either as a filtered list or as one
 * entry found by its document identifier.
 */
using System.Collections.Generic;
using Dapper;

namespace DSMApplication.Service.V1.DataAccess
{
	public interface IServiceDocumentQueueAccess
	{
		IEnumerable<ServiceDocumentQueue> GetServiceDocuments(ServiceDocumentsFilter filter);
		ServiceDocumentQueue GetServiceDocument(string documentId);
	}
}
