/*
 * Declares the contract for break-fix causes: reads by full list, identifier or code, each with
 * text for a three-letter language code, and add-update and delete calls for causes and their
 * per-language entries.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IBreakFixCauseService
	{
		IList<IBreakFixCause> GetAllBreakFixCauses(string threeLetterLanguageCode);
		IBreakFixCause GetBreakFixCause(Identifier<IBreakFixCause> id, string threeLetterLanguageCode);
		long AddUpdateBreakFixCauseDownload(string code);
		long AddUpdateBreakFixCauseLocalizationDownload(Tuple<string, string, string> download);
		IBreakFixCause GetBreakFixCauseByCode(string code, string threeLetterLanguageCode);
		void DeleteBreakFixCause(string code);
		void DeleteBreakFixCauseLocalization(string code, string threeLetterLanguageCode);
	}
}
