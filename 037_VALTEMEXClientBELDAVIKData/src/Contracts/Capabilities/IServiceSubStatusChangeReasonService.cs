/*
 * Declares a read-only contract for service sub-status change reasons, looked up by code, with
 * sync methods that add, update or delete reasons and their per-language descriptions.
 */
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceSubStatusChangeReason entity
	/// </summary>
	public interface IServiceSubStatusChangeReasonService : IReadOnlyEntityManager<IServiceSubStatusChangeReason>
	{
		IServiceSubStatusChangeReason FindByCode(string code);

		IEnumerable<IServiceSubStatusChangeReason> FindByLanguage(string threeLetterLanguageCode);

		/// <summary>
		/// Takes only the code; descriptions arrive through AddUpdateLocalizationFromSync.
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
