/*
 * Declares reads, localization sync and deletes for spare parts, using a two-letter language code
 * where the sibling contracts use three letters.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SparePart entity
	/// </summary>
	public interface ISparePartService
	{
        /// <summary>
        /// Reads need a two-letter language code.
        /// </summary>
        IEnumerable<ISparePart> GetAllSpareParts(string twoLetterLanguageCode);

        ISparePart GetSparePart(Identifier<ISparePart> id, string twoLetterLanguageCode);

		/// <summary>
		/// The third tuple item is a two-letter code, not the three-letter code used by other
		/// localization downloads.
		/// </summary>
		long AddUpdateSparePartLocalizationDownload(Tuple<string /*code*/, string /*Description*/, string /*twoLetterLanguageCode*/> download);

		ISparePart GetSparePartByPartNumber(string partnumber, string twoLetterLanguageCode);

        /// <summary>
        /// Returns a sequence matched on part number, not a single part.
        /// </summary>
        IEnumerable<ISparePart> GetSparePartsLikePartNumber(string partNumber, string twoLetterLanguageCode);

		IEnumerable<ISparePart> GetSparePartsLikeDescription(string description, string twoLetterLanguageCode);

        IEnumerable<ISparePart> GetSparePartsFiltered(string description, string twoLetterLanguageCode);

        /// <summary>
        /// The base record is deleted by part number.
        /// </summary>
        void DeleteSparePart(string partNumber);

		/// <summary>
		/// The localization is deleted by code plus language.
		/// </summary>
		void DeleteSparePartLocalization(string code, string twoLetterLanguageCode);
    }
}
