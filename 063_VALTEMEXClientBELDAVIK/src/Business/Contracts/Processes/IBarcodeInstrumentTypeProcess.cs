/*
 * Operations on barcode instrument types. Callers can list types or get one by id without a
 * language and fetch translations as contracts. Sync-time calls add, update or delete types and
 * their localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IBarcodeInstrumentTypeProcess
    {
        #region BarcodeInstrumentType...

        /// <summary>
        /// Takes no language code; translated text comes from GetTranslations instead.
        /// </summary>
        IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes();

        IBarcodeInstrumentType GetBarcodeInstrumentType(Identifier<IBarcodeInstrumentType> id);

        /// <summary>
        /// Takes both a three-letter and a two-letter language code, unlike the single-code lookups
        /// elsewhere.
        /// </summary>
        IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);

        long AddUpdateBarcodeInstrumentTypeDownload(string code);

        long AddUpdateBarcodeInstrumentTypeLocalizationDownload(Tuple<string, string, string> download);

        void DeleteBarcodeInstrumentType(string code);

        void DeleteBarcodeInstrumentTypeLocalization(string code, string threeLetterLanguageCode);

        #endregion BarcodeInstrumentType...
    }
}
