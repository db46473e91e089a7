/*
 * Declares the contract for automatic weighing types: reads by list, identifier or code with text
 * for a three-letter language code, plus add-update and delete calls for types and their
 * per-language entries.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IAutomaticWeighingTypeService
	{
		IList<IAutomaticWeighingType> GetAllAutomaticWeighingTypes(string threeLetterLanguageCode);
		IAutomaticWeighingType GetAutomaticWeighingType(Identifier<IAutomaticWeighingType> id, string threeLetterLanguageCode);
		long AddUpdateAutomaticWeighingTypeDownload(string code);
		/// <summary>
		/// The three tuple items are unnamed strings, so a caller must supply them in the order the
		/// implementation reads them.
		/// </summary>
		long AddUpdateAutomaticWeighingTypeLocalizationDownload(Tuple<string, string, string> download);
		IAutomaticWeighingType GetAutomaticWeighingTypeByCode(string code, string threeLetterLanguageCode);
		void DeleteAutomaticWeighingType(string code);
		void DeleteAutomaticWeighingTypeLocalization(string code, string threeLetterLanguageCode);
	}
}
