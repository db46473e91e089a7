/*
 * Declares reads, sync writes and deletes for service sub-types, keyed by code, with per-language
 * descriptions written separately.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceSubType entity
	/// </summary>
	public interface IServiceSubTypeService
	{
		IList<IServiceSubType> GetAllServiceSubTypes(string threeLetterLanguageCode);

		IServiceSubType GetServiceSubType(Identifier<IServiceSubType> id, string threeLetterLanguageCode);

		/// <summary>
		/// Item1 is the code, followed by a bool, an int and two more bools; a call with the bools
		/// out of order would still compile, so keep the order of the labels.
		/// </summary>
		long AddUpdateServiceSubTypeDownload(Tuple<string /*code*/, bool /*UseSMC*/, int /*sequence*/, bool /*UseFPC*/, bool /*UseMFR*/> download);

		long AddUpdateServiceSubTypeLocalizationDownload(Tuple<string /*code*/, string /*Description*/, string /*ThreeLetterLanguageCode*/> download);

		/// <summary>
		/// Lookup by code also needs a language code.
		/// </summary>
		IServiceSubType GetServiceSubTypeByCode(string code, string threeLetterLanguageCode);

		void DeleteServiceSubType(string code);

		/// <summary>
		/// Removes one language's description only.
		/// </summary>
		void DeleteServiceSubTypeLocalization(string code, string threeLetterLanguageCode);
	}
}
