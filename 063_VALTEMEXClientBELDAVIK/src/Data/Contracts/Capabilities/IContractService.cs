/*
 * Contract detail storage: reads of all details or those for an assignment number, an
 * add-or-update taking and returning an IContract, and removal of a contract from an assignment by
 * its contract id.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IContractService
    {
	    System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContract> GetAllContractDetails();
		VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContract AddUpdateContractDetailsDownload(VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContract download);
        IList<IContract> GetContractDetailsForAssignment(string assignmentNumber);
        /// <summary>
        /// Returns IContractServiceIObject items, not IContract as the assignment-only lookup does.
        /// </summary>
        IList<IContractServiceIObject> GetContractDetailsForAssignmentAndSerialNumber(string assignmentNumber, string serialNumber);
        
  		void RemoveContractForAssignment(string assignmentNumber, string sapContractId);
    }
}
