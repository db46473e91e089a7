/*
 * Declares the contract for barcode instrument types: lookups by list, identifier or code,
 * translation rows for a language, and add-update and delete calls for types and their
 * per-language entries.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IBarcodeInstrumentTypeService
    {
		IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes();
		IBarcodeInstrumentType GetBarcodeInstrumentType(Identifier<IBarcodeInstrumentType> id);
		IBarcodeInstrumentType GetBarcodeInstrumentTypeByCode(string code);
		/// <summary>
		/// Takes a three-letter and then a two-letter language code; the two use different formats,
		/// so they cannot be swapped.
		/// </summary>
		IList<VALTEMEX.Client.BELDAVIK.Contracts.TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);
		long AddUpdateBarcodeInstrumentTypeDownload(string code);
		long AddUpdateBarcodeInstrumentTypeLocalizationDownload(Tuple<string,string,string> download);
		void DeleteBarcodeInstrumentType(string code);
		void DeleteBarcodeInstrumentTypeLocalization(string code, string threeLetterLanguageCode);
		/// <summary>
		/// Unlike the parameterless overload above, this overload takes a three-letter language
		/// code.
		/// </summary>
		IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes(string threeLetterLanguageCode);
	}
}
