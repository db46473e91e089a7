/*
 * Declares country reads by identifier, by code or all, the latter two with an optional
 * three-letter language code, plus localization listing and add-update and delete calls.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;


namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface ICountryService
	{
		ICountry GetById(Identifier<ICountry> id);
		IEnumerable<ICountry> GetAll(string threeLetterLanguageCode = null);
		ICountry GetByCode(string code, string threeLetterLanguageCode = null);
		IEnumerable<ICountryLocalization> GetAllLocalizations(string threeLetterLanguageCode, long? id = null);
		/// <summary>
		/// Country add-update takes an unnamed two-string tuple, while localization add-update
		/// takes separate named strings.
		/// </summary>
		long AddUpdateCountryDownload(Tuple<string, string> download);
		long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);
		void DeleteFromSync(string code);
		void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
	}
}
