/*
 * Declares the contract for break-fix repairs: reads by full list, identifier or code, each with
 * text for a three-letter language code, and add-update and delete calls for repairs and their
 * per-language entries.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IBreakFixRepairService
	{
		IList<IBreakFixRepair> GetAllBreakFixRepairs(string threeLetterLanguageCode);
		IBreakFixRepair GetBreakFixRepair(Identifier<IBreakFixRepair> id, string threeLetterLanguageCode);
		long AddUpdateBreakFixRepairDownload(string code);
		long AddUpdateBreakFixRepairLocalizationDownload(Tuple<string, string, string> download);
		IBreakFixRepair GetBreakFixRepairByCode(string code, string threeLetterLanguageCode);
		void DeleteBreakFixRepair(string code);
		void DeleteBreakFixRepairLocalization(string code, string threeLetterLanguageCode);
	}
}
