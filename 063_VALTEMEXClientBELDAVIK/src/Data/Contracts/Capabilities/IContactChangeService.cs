/*
 * Declares contact-change storage with reads of all changes, one change by typed identifier, the
 * changes not yet synced, and the change tied to an assignment id. Writes come through one
 * add-or-update for downloaded changes, which returns the entity rather than a numeric id.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IContactChangeService
    {
   		System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContactChange> GetAllContactChanges();
      	VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContactChange GetContactChange(Identifier<IContactChange> id);
		VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContactChange AddUpdateContactChangeDownload(VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContactChange change);
   		System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContactChange> GetNotSyncedContactChanges();
    	/// <summary>
    	/// Returns one change rather than a list for a given assignment id.
    	/// </summary>
    	VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContactChange GetContactChangeForAssignment(string assignmentId);
    }
}
