/*
 * Declares internal barcode instrument type storage. Lookups need no language code, download
 * members add, update and delete types and localizations, and a translation query returns
 * localized entries.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IBarcodeInstrumentTypeService
    {
        IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes();

        IBarcodeInstrumentType GetBarcodeInstrumentType(Identifier<IBarcodeInstrumentType> id);

        IBarcodeInstrumentType GetBarcodeInstrumentTypeByCode(string code);

        /// <summary>
        /// Takes a three-letter language code and a two-letter default code, mixing both code
        /// lengths in one call, and returns TypeLocalizationContract items.
        /// </summary>
        IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);

        long AddUpdateBarcodeInstrumentTypeDownload(string code);

        long AddUpdateBarcodeInstrumentTypeLocalizationDownload(Tuple<string, string, string> download);

        void DeleteBarcodeInstrumentType(string code);

        void DeleteBarcodeInstrumentTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
