/*
 * Declares the contract for break-fix components: reads by full list, identifier or code, each
 * resolved for a three-letter language code, plus add-update and delete calls for components and
 * for their per-language entries.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IBreakFixComponentService
	{
		IList<IBreakFixComponent> GetAllBreakFixComponents(string threeLetterLanguageCode);
		IBreakFixComponent GetBreakFixComponent(Identifier<IBreakFixComponent> id, string threeLetterLanguageCode);
		long AddUpdateBreakFixComponentDownload(string code);
		long AddUpdateBreakFixComponentLocalizationDownload(Tuple<string, string, string> download);
		IBreakFixComponent GetBreakFixComponentByCode(string code, string threeLetterLanguageCode);
		void DeleteBreakFixComponent(string code);
		void DeleteBreakFixComponentLocalization(string code, string threeLetterLanguageCode);
	}
}
