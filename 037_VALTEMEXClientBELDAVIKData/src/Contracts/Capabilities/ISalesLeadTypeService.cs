/*
 * Declares a read-only contract for sales lead types, looked up by code, with sync methods that
 * add, update or delete types and their per-language descriptions.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SalesLeadType entity
	/// </summary>

	public interface ISalesLeadTypeService : IReadOnlyEntityManager<ISalesLeadType>
	{
		ISalesLeadType FindByCode(string code);

		IEnumerable<ISalesLeadType> FindByLanguage(string threeLetterLanguageCode);

		/// <summary>
		/// Unlike the sibling service type contract, the sync write also carries a custom flag next
		/// to the code.
		/// </summary>
		long AddUpdateFromSync(string code, bool custom);

		/// <summary>
		/// Descriptions are kept per language, apart from the base type.
		/// </summary>
		long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

		void DeleteFromSync(string code);

		void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
	}
}
