/*
 * Declares lookups of contact functions by code or by language on top of the read-only manager it
 * extends, plus add-update and delete calls for codes and their localized descriptions.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IContactFunctionService : IReadOnlyEntityManager<IContactFunction>
	{
		IContactFunction FindByCode(string code);
		IEnumerable<IContactFunction> FindByLanguage(string threeLetterLanguageCode);
		long AddUpdateFromSync(string code);
		long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);
		void DeleteFromSync(string code);
		void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
	}
}
