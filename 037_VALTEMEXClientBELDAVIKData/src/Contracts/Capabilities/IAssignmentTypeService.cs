/*
 * Declares the contract for assignment types: reads by full list, identifier or code, each with
 * text chosen by a three-letter language code, plus add-update and delete calls for each type and
 * for its per-language entries.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IAssignmentTypeService
	{
		IList<IAssignmentType> GetAllAssignmentTypes(string threeLetterLanguageCode);
		IAssignmentType GetAssignmentType(Identifier<IAssignmentType> id, string threeLetterLanguageCode);
		long AddUpdateAssignmentTypeDownload(string code);
		long AddUpdateAssignmentTypeLocalizationDownload(Tuple<string, string, string> download);
		IAssignmentType GetAssignmentTypeByCode(string code, string threeLetterLanguageCode);
		void DeleteAssignmentType(string code);
		void DeleteAssignmentTypeLocalization(string code, string threeLetterLanguageCode);
	}
}
