using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Service.V1.DataAccess
{
	public interface IDeviceDataAccessService
	{
		/// <summary>
		/// The model type name of the device, or null when the device or one of its joins is missing.
		/// </summary>
		string GetDeviceType(int deviceId);

		/// <summary>
		/// The SAP iObject ids of the primary and secondary devices of a queued service document.
		/// </summary>
		IEnumerable<string> GetSapIObjectsStringsFromIServiceDocumentQueueElement(IServiceDocumentQueue serviceDocumentQueueElement);
	}
}
