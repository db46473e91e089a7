/*
 * Declares reads of all or only changed certification cases, add-update, changed-flag reset and
 * deletion.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface ICertificationCaseService
	{
		IEnumerable<ICertificationCase> GetAllCertificationCases();
		IEnumerable<ICertificationCase> GetChangedCertificationCases();
		int AddUpdateCertificationCase(ICertificationCase certificationCase);
		/// <summary>
		/// Takes long ids, whereas add-update returns an int and delete takes an int id.
		/// </summary>
		void ResetDataHasChangedFlag(IEnumerable<long> certificationCaseIds);
		void DeleteCertificationCase(int certificationCaseId);
	}
}
