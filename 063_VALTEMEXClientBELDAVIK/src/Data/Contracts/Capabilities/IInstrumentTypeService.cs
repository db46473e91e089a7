/*
 * Instrument types are read per language: all, by typed identifier or by code. Downloads write
 * types and their localizations separately, and deletes mirror those keys.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IInstrumentTypeService
    {
        IList<IInstrumentType> GetAllInstrumentTypes(string threeLetterLanguageCode);

        IInstrumentType GetInstrumentType(Identifier<IInstrumentType> id, string threeLetterLanguageCode);

        long AddUpdateInstrumentTypeDownload(string code);

        /// <summary>
        /// The three tuple items are unnamed strings, so the order is the whole contract.
        /// </summary>
        long AddUpdateInstrumentTypeLocalizationDownload(Tuple<string, string, string> download);

        IInstrumentType GetInstrumentTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteInstrumentType(string code);

        void DeleteInstrumentTypeLocalization(string code, string threeLetterLanguageCode);
    }
}
