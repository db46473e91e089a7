/*
 * Copies the generated file paths and document ID onto the queue entry, looks up its document type
 * by system name through a service proxy, advances a pending-creation status, copies customer and
 * device details from the primary device, then saves the entry through a second proxy.
 */
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
	/// <summary>
	/// Saves ServiceDocumentQueue.
	/// </summary>
	public class ServiceDocumentQueueWriter : IServiceDocumentQueueWriter
	{
		/// <summary>
		/// Saves the ServiceDocumentQueue.
		/// </summary>
		public void SaveServiceDocumentQueue(SaveServiceDocumentQueueRequest request)
		{
			request.OriginalServiceDocument.DataFilePath = request.DataFilePath;
			request.OriginalServiceDocument.OriginalDataFilePath = request.OriginalDataFilePath;
			request.OriginalServiceDocument.PdfPath = request.PdfPath;
			request.OriginalServiceDocument.DocumentId = request.DocumentId;
			request.OriginalServiceDocument.ServiceDocumentType = Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>().Call(x => x.GetServiceDocumentTypeBySystemName(request.DocumentType));

			// Only an entry still pending creation moves on; any other status is left unchanged.
			if (request.OriginalServiceDocument.Status == ServiceDocumentStatus.PendingDocumentCreation)
			{
				request.OriginalServiceDocument.Status = ServiceDocumentStatus.PendingRemoteOperation;
			}

			// These lines read PrimaryDevice, its Customer and its Model directly, so all three
			// must be set on the entry before this call.
			request.OriginalServiceDocument.CustomerName = request.OriginalServiceDocument.PrimaryDevice.Customer.Name;
			request.OriginalServiceDocument.CustomerLocationNumber = request.OriginalServiceDocument.PrimaryDevice.Customer.CustomerLocationNumber;
			request.OriginalServiceDocument.DeviceSerialNumber = request.OriginalServiceDocument.PrimaryDevice.SerialNumber;
			request.OriginalServiceDocument.ModelName = request.OriginalServiceDocument.PrimaryDevice.Model.Name;

			// The save comes last so that every field assigned above is persisted together.
			Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>().Call(x => x.SaveServiceDocumentQueue(request.OriginalServiceDocument));
		}
	}
}
