/*
 * Declares listing contract coverages for a three-letter language code, plus add-update and delete
 * calls for coverages and their localizations.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IContractCoverageService
	{
		IList<IContractCoverage> GetAllContractCoverages(string threeLetterLanguageCode);
		/// <summary>
		/// Takes a one-item tuple holding a single string rather than a plain string code.
		/// </summary>
		long AddUpdateContractCoverageDownload(Tuple<string> download);
		long AddUpdateContractCoverageLocalizationDownload(Tuple<string, string, string> download);
		void DeleteContractCoverage(string code);
		void DeleteContractCoverageLocalization(string code, string threeLetterLanguageCode);
	}
}
