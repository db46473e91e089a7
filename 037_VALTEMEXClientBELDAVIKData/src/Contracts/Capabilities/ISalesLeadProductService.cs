/*
 * Declares a read-only contract for sales lead products, looked up by code with division, plus
 * sync methods that add, update or delete products and their per-language descriptions.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SalesLeadProduct entity
	/// </summary>
	public interface ISalesLeadProductService : IReadOnlyEntityManager<ISalesLeadProduct>
	{
		/// <summary>
		/// Both code and division are needed; code alone is not enough for this lookup.
		/// </summary>
		ISalesLeadProduct FindByCodeAndDivision(string code, string division);

		IEnumerable<ISalesLeadProduct> FindByDivisionAndLanguage(string division, string threeLetterLanguageCode);

		long AddUpdateFromSync(string code, string division);

		/// <summary>
		/// Descriptions are written per language, separately from the base product written by
		/// AddUpdateFromSync.
		/// </summary>
		long AddUpdateLocalizationFromSync(string code, string division, string description, string threeLetterLanguageCode);

		void DeleteFromSync(string code, string division);

		/// <summary>
		/// Removes only the description for one language, leaving the product from
		/// AddUpdateFromSync in place.
		/// </summary>
		void DeleteLocalizationFromSync(string code, string division, string threeLetterLanguageCode);
	}
}
