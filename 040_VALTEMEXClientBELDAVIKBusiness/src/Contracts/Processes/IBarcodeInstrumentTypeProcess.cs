/*
 * Barcode instrument type operations: reads, translation lookup, download upserts and deletes;
 * unlike the similar processes, it has no get-by-code method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(BarcodeInstrumentTypeProcessContracts))]
    public interface IBarcodeInstrumentTypeProcess
    {
        IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes();

        IBarcodeInstrumentType GetBarcodeInstrumentType(Identifier<IBarcodeInstrumentType> id);
        /// <summary>
        /// Takes a three-letter language code and a two-letter default code, two different code
        /// lengths, and returns TypeLocalizationContract objects rather than entities.
        /// </summary>
        IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);
        long AddUpdateBarcodeInstrumentTypeDownload(string code);

        long AddUpdateBarcodeInstrumentTypeLocalizationDownload(Tuple<string, string, string> download);

        void DeleteBarcodeInstrumentType(string code);

        void DeleteBarcodeInstrumentTypeLocalization(string code, string threeLetterLanguageCode);
        /// <summary>
        /// Overload of the parameterless GetAllBarcodeInstrumentTypes that takes a language code.
        /// </summary>
        IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes(string threeLetterLanguageCode);
    }
}
