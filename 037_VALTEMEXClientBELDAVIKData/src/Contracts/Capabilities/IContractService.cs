using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;


namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Contract details linked to assignments and serial numbers.
	/// </summary>
	public interface IContractService
	{
		IList<IContract> GetAllContractDetails();
		/// <summary>
		/// Returns the stored contract instead of a long status.
		/// </summary>
		IContract AddUpdateContractDetailsDownload(IContract download);
		IList<IContract> GetContractDetailsForAssignment(string assignmentNumber);
		/// <summary>
		/// Narrows by serial number as well as assignment, and returns service-object rows rather
		/// than contracts.
		/// </summary>
		IList<IContractServiceIObject> GetContractDetailsForAssignmentAndSerialNumber(string assignmentNumber, string serialNumber);

		/// <summary>
		/// Removes CSA allocation to an assignment
		/// </summary>
		/// <param name="assignmentNumber">DSM Assignment Number</param>
		/// <param name="sapContractId">SAP Contract Id to remove</param>
		void RemoveContractForAssignment(string assignmentNumber, string sapContractId);
	}
}
