using VALTEMEX.Core;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Contact changes received by download or awaiting upload.
	/// </summary>
	public interface IContactChangeService
	{
		IList<IContactChange> GetAllContactChanges();
		IContactChange GetContactChange(Identifier<IContactChange> id);
		/// <summary>
		/// Returns the stored entity instead of a long status like the other download methods.
		/// </summary>
		IContactChange AddUpdateContactChangeDownload(IContactChange change);

		/// <summary>
		/// Method to get change data with sync flag set to N. 
		/// </summary>
		IList<IContactChange> GetNotSyncedContactChanges();

		/// <summary>
		/// Returns a contact change (with multiple contacts) for a given assignment number
		/// </summary>
		IContactChange GetContactChangeForAssignment(string assignmentId);
	}
}
