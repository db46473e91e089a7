using System.ServiceModel;

using PRIRONOR.TD.Contracts.Documents.Faults;

namespace PRIRONOR.TD.Contracts.Documents
{
	/// <summary>
	/// Описывает контракт сервиса <see cref="PRIRONOR.TD.Services.Documents.ServiceDocumentRepositoryService"/>,
	/// который обеспечивает чтение документов сервиса
	/// </summary>
	[ServiceContract]
	public interface IServiceDocumentRepositoryService
	{
		/// <summary>
		/// Поиск заявок, перечень которых содержится по заданной строке поиска
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <returns>Ответ с перечнем заявок</returns>
		[OperationContract]
		QueryCertificateDocumentsResponse QueryServiceDocuments(QueryCertificateDocumentsRequest request);

		/// <summary>
		/// Получение основной информации о договоре
		/// </summary>
		/// <param name="documentId">Заявка, для которой необходимо получить информацию</param>
		/// <returns>Информацию о договоре</returns>
		[OperationContract]
		[FaultContract(typeof(DocumentNotFoundFault))]
		CertificateDocumentInfo GetDocumentInfo(string documentId);
	}
}
