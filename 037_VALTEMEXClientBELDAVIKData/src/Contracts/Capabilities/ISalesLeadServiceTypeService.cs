/*
 * Declares a read-only contract for sales lead service types, looked up by code, with sync methods
 * that add, update or delete types and their per-language descriptions.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SalesLeadServiceType entity
	/// </summary>
	public interface ISalesLeadServiceTypeService : IReadOnlyEntityManager<ISalesLeadServiceType>
	{
		ISalesLeadServiceType FindByCode(string code);

		IEnumerable<ISalesLeadServiceType> FindByLanguage(string threeLetterLanguageCode);

		/// <summary>
		/// Takes only the code; the description for each language comes through
		/// AddUpdateLocalizationFromSync.
		/// </summary>
		long AddUpdateFromSync(string code);

		long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

		void DeleteFromSync(string code);

		/// <summary>
		/// Code and language together pick the one description to remove.
		/// </summary>
		void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
	}
}
