/*
 * Declares reads, sync writes and deletes for service bundles, where each read takes a
 * three-letter language code and descriptions are written separately per language.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceBundle entity
	/// </summary>
	public interface IServiceBundleService
	{
		/// <summary>
		/// The language code is required on every read, including the full list.
		/// </summary>
		IList<IServiceBundle> GetAllServiceBundles(string threeLetterLanguageCode);

		IServiceBundle GetServiceBundle(Identifier<IServiceBundle> id, string threeLetterLanguageCode);

		long AddUpdateServiceBundleDownload(string download);

		/// <summary>
		/// Tuple items are positional, so Item1 to Item3 must follow the order in the inline
		/// labels.
		/// </summary>
		long AddUpdateServiceBundleLocalizationDownload(Tuple<string /*code*/, string /*Description*/, string /*ThreeLetterLanguageCode*/> download);

		IServiceBundle GetServiceBundleByCode(string code, string threeLetterLanguageCode);

		void DeleteServiceBundle(string code);

		/// <summary>
		/// Removes one language's description; DeleteServiceBundle takes the code alone.
		/// </summary>
		void DeleteServiceBundleLocalization(string code, string threeLetterLanguageCode);
	}
}
