/*
 * Reads and maintains barcode instrument types and their per-language descriptions through the
 * injected data access component. Each method opens its own data access scope and disposes it
 * before returning, so the component is the only state the calls share. Types are looked up in
 * bulk, by id or by code. Translations for a requested three-letter language are projected into
 * TypeLocalizationContract rows, and a default two-letter language is used when the first language
 * has none. Sync writes run named scalar commands that return a long id, and deletes look up by
 * code and remove only what they find.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    using global::VALTEMEX.Core;
    using global::VALTEMEX.Data.Core;
    using global::VALTEMEX.Data.Core.Interfaces;

    internal class BarcodeInstrumentTypeService : IBarcodeInstrumentTypeService
    {
        /// <summary>
        /// Set once in the constructor; every method opens a fresh scope from it.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        #region Constructors
        public BarcodeInstrumentTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        #endregion

        #region IBarcodeInstrumentTypeService Members
        public IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes()
        {
            // The first ToList runs the query while the scope is still open; the cast to the
            // interface then works on the loaded list.
            using (var dataAccess = _dac.Open())
                return dataAccess.Query<BarcodeInstrumentType>().Select(m => m)
                   .ToList().Cast<IBarcodeInstrumentType>().ToList();
        }

        public IBarcodeInstrumentType GetBarcodeInstrumentType(Identifier<IBarcodeInstrumentType> id)
        {
            using (var dataAccess = _dac.Open())
                return dataAccess.Read<BarcodeInstrumentType>(id.Id);
        }

        public IBarcodeInstrumentType GetBarcodeInstrumentTypeByCode(string code)
        {
            using (var dataAccess = _dac.Open())
                return dataAccess.Query<BarcodeInstrumentType>().FirstOrDefault(x => x.BarcodeInstrumentTypeCode == code);
        }

        public IList<Client.DSM.Contracts.TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
        {
            using (var dataAccess = _dac.Open())
            {
                // ToList loads the matching localization rows before the projection, so building
                // each contract reads BarcodeInstrumentType and Language in memory while the scope
                // is still open.
                var translations = dataAccess.Query<BarcodeInstrumentTypeLocalization>().Where(loc => loc.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).ToList().Select<BarcodeInstrumentTypeLocalization, Client.DSM.Contracts.TypeLocalizationContract>(loc =>
                    new Client.DSM.Contracts.TypeLocalizationContract
                    {
                        TypeId = loc.BarcodeInstrumentType.Id,
                        TypeName = loc.BarcodeInstrumentType.BarcodeInstrumentTypeCode,
                        ThreeLetterLanguageCode = loc.Language.ThreeLetterLanguageCode,
                        TwoLetterLanguageCode = loc.Language.TwoLetterLanguageCode,
                        Translation = loc.Description
                    }).ToList();

                // Fallback: for example, asking for a language with no rows reruns the query on
                // the default two-letter code. If that also matches nothing, an empty list is
                // returned, not null.
                if (!translations.Any())
                {
                    translations = dataAccess.Query<BarcodeInstrumentTypeLocalization>().Where(loc => loc.Language.TwoLetterLanguageCode == twoLetterDefaultLanguageCode).ToList().Select<BarcodeInstrumentTypeLocalization, Client.DSM.Contracts.TypeLocalizationContract>(loc =>
                    new Client.DSM.Contracts.TypeLocalizationContract
                    {
                        TypeId = loc.BarcodeInstrumentType.Id,
                        TypeName = loc.BarcodeInstrumentType.BarcodeInstrumentTypeCode,
                        ThreeLetterLanguageCode = loc.Language.ThreeLetterLanguageCode,
                        TwoLetterLanguageCode = loc.Language.TwoLetterLanguageCode,
                        Translation = loc.Description
                    }).ToList();
                }

                return translations;
            }
        }

        public long AddUpdateBarcodeInstrumentTypeDownload (string code)
        {
            using (var dataAccess = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    dataAccess.GetParameter("BarcodeInstrumentTypeCode", code)
                };
                // The command receives the code and returns the id it reports as a long.
                var id = ((IDataExecuter)dataAccess).ExecuteScalar<long>("AddUpdateBarcodeInstrumentTypeDownload", parameters, true);
                return id;
            }
        }

        public long AddUpdateBarcodeInstrumentTypeLocalizationDownload(Tuple<string, string, string> download)
        {
            using (var dataAccess = _dac.Open())
            {
                // The tuple is positional: Item1 is the three-letter language code, Item2 the
                // description and Item3 the type code, so swapping items sends values to the wrong
                // parameters.
                var parameters = new List<IParameter>
                {
                    dataAccess.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    dataAccess.GetParameter("Description", download.Item2),
                    dataAccess.GetParameter("BarcodeInstrumentTypeCode", download.Item3)
                };
                var id = ((IDataExecuter)dataAccess).ExecuteScalar<long>("AddUpdateBarcodeInstrumentTypeLocalizationDownload", parameters, true);
                return id;
            }
        }

        public void DeleteBarcodeInstrumentType(string code)
        {
            using (var dataAccess = _dac.Open())
            {
                // SingleOrDefault expects at most one row per code and fails when more than one
                // matches.
                var item = dataAccess.Query<BarcodeInstrumentType>()
                    .Where(m => m.BarcodeInstrumentTypeCode == code).SingleOrDefault();

                // An unknown code is a silent no-op.
                if (item != null)
                {
                    dataAccess.Delete<BarcodeInstrumentType>(item);
                }
            }
        }

        public void DeleteBarcodeInstrumentTypeLocalization(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = _dac.Open())
            {
                // A localization is identified by the pair of type code and three-letter language
                // code.
                var item = dataAccess.Query<BarcodeInstrumentTypeLocalization>()
                    .Where(m => m.BarcodeInstrumentType.BarcodeInstrumentTypeCode == code
                        && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

                if (item != null)
                {
                    dataAccess.Delete<BarcodeInstrumentTypeLocalization>(item);
                }
            }
        }
        #endregion
    }
}
