/*
 * Reads, localizes, registers and deletes barcode instrument type records through an injected
 * data-access component, and each method opens its own data-access scope and disposes it before
 * returning. Lookups return entities by id, by code or as a full list. Translations come two ways:
 * GetTranslations returns flat translation contracts for one language, falling back to a default
 * language, while the language-aware GetAllBarcodeInstrumentTypes overload writes a chosen
 * translation into each type's Description. Download methods pass codes and tuple parts as named
 * parameters to commands run through ExecuteScalar, and delete methods remove at most one row
 * matched by code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class BarcodeInstrumentTypeService : IBarcodeInstrumentTypeService
    {
        /// <summary>
        /// Factory for data-access scopes; every method calls Open inside a using block, so no
        /// scope outlives a single call.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public BarcodeInstrumentTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes()
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Returns every type row with Description not localized; the overload that takes a
                // language code is the one that fills Description.
                return dataAccess.Query<BarcodeInstrumentType>().Select(m => m).ToList().ToList<IBarcodeInstrumentType>().ToList();
            }
        }

        public IBarcodeInstrumentType GetBarcodeInstrumentType(Identifier<IBarcodeInstrumentType> id)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Unwraps the typed identifier to its raw Id for the read; no localization is
                // applied to the returned entity.
                return dataAccess.Read<BarcodeInstrumentType>(id.Id);
            }
        }

        public IBarcodeInstrumentType GetBarcodeInstrumentTypeByCode(string code)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Returns null when no type has the code; if several share it, the first one the
                // query yields is returned.
                return dataAccess.Query<BarcodeInstrumentType>().FirstOrDefault(x => x.BarcodeInstrumentTypeCode == code);
            }
        }

        /// <summary>
        ///     Fetch a list of all Barcode-Instrument type translations and convert it to a
        ///     list of Barcode-Instrument type translation contracts
        /// </summary>
        /// <param name="threeLetterLanguageCode">Three-letter code of language to retrieve translations for</param>
        /// <param name="twoLetterDefaultLanguageCode">Two-letter code of language to use if no translation is found for specified language</param>
        public IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // The query is materialized with ToList before Select, so the contract projection,
                // which reads the BarcodeInstrumentType and Language navigations, runs in memory
                // over loaded entities.
                List<TypeLocalizationContract> vals = dataAccess.Query<BarcodeInstrumentTypeLocalization>()
                                                                .Where(loc => loc.Language.ThreeLetterLanguageCode == threeLetterLanguageCode)
                                                                .ToList()
                                                                .Select(loc => new TypeLocalizationContract
                                                                {
                                                                    TypeId = loc.BarcodeInstrumentType.Id,
                                                                    TypeName = loc.BarcodeInstrumentType.BarcodeInstrumentTypeCode,
                                                                    ThreeLetterLanguageCode = loc.Language.ThreeLetterLanguageCode,
                                                                    TwoLetterLanguageCode = loc.Language.TwoLetterLanguageCode,
                                                                    Translation = loc.Description
                                                                })
                                                                .ToList();

                // if the requested language is not available in the barcode instrument type localizations, 
                // use the instrument default language instead
                if (!vals.Any())
                {
                    // The fallback is all-or-nothing: it runs only when no type at all has a row
                    // in the requested language. For example, with two types and only one
                    // translated into the requested language, one contract is returned and the
                    // other type gets no default-language entry. This pass matches on the
                    // two-letter code, while the first matched on the three-letter code.
                    vals = dataAccess.Query<BarcodeInstrumentTypeLocalization>()
                                     .Where(loc => loc.Language.TwoLetterLanguageCode == twoLetterDefaultLanguageCode)
                                     .ToList()
                                     .Select(loc => new TypeLocalizationContract
                                     {
                                         TypeId = loc.BarcodeInstrumentType.Id,
                                         TypeName = loc.BarcodeInstrumentType.BarcodeInstrumentTypeCode,
                                         ThreeLetterLanguageCode = loc.Language.ThreeLetterLanguageCode,
                                         TwoLetterLanguageCode = loc.Language.TwoLetterLanguageCode,
                                         Translation = loc.Description
                                     })
                                     .ToList();
                }

                // Can be empty when neither the requested nor the default language has any
                // translation rows.
                return vals;
            }
        }

        /// <summary>
        /// Add/update a barcode instrument type download
        /// </summary>
        /// <param name="code">Barcode instrument type code</param>
        /// <returns>RecId of download row</returns>
        public long AddUpdateBarcodeInstrumentTypeDownload(string code)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // The parameter name has to match what the named command reads; the type code is
                // its only input.
                List<IParameter> paramList = new List<IParameter>
                {
                    dataAccess.GetParameter("BarcodeInstrumentTypeCode", code),
                };

                // The long is the command's single scalar result; no entity comes back, so a
                // caller needing the stored row must read it separately.
                return dataAccess.ExecuteScalar<long>("AddUpdateBarcodeInstrumentTypeDownload", paramList);
            }
        }

        /// <summary>
        /// Add/update a barcode instrument type localization download
        /// </summary>
        /// <param name="download">Download to be added/updated containing Item1: three letter language code; Item2: translated description; Item3: barcode instrument type code</param>
        /// <returns>RecId of download row</returns>
        public long AddUpdateBarcodeInstrumentTypeLocalizationDownload(Tuple<string, string, string> download)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Tuple items map by position: Item1 language, Item2 description, Item3 type code.
                // Swapping them sends values under the wrong parameter names with no compile-time
                // error.
                List<IParameter> paramList = new List<IParameter>
                {
                    dataAccess.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    dataAccess.GetParameter("Description", download.Item2),
                    dataAccess.GetParameter("BarcodeInstrumentTypeCode", download.Item3)
                };

                return dataAccess.ExecuteScalar<long>("AddUpdateBarcodeInstrumentTypeLocalizationDownload", paramList);
            }
        }

        /// <summary>
        /// Delete a barcode instrument type
        /// </summary>
        /// <param name="code">Code of barcode instrument type to delete</param>
        public void DeleteBarcodeInstrumentType(string code)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // SingleOrDefault throws InvalidOperationException if more than one type carries
                // the code; if none does, nothing is deleted.
                BarcodeInstrumentType type = dataAccess.Query<BarcodeInstrumentType>().Where(m => m.BarcodeInstrumentTypeCode == code).SingleOrDefault();

                if (type != null)
                {
                    dataAccess.Delete<BarcodeInstrumentType>(type);
                }
            }
        }

        /// <summary>
        /// Delete a barcode instrument type localization
        /// </summary>
        /// <param name="code">Barcode instrument type code</param>
        /// <param name="threeLetterLanguageCode">Language code of the localization to be deleted</param>
        public void DeleteBarcodeInstrumentTypeLocalization(string code, string threeLetterLanguageCode)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Matches the pair of type code and three-letter language code with no Trim or
                // case-insensitive comparison in code, unlike the language-aware list overload; a
                // missing pair is a no-op and duplicate pairs throw from SingleOrDefault.
                BarcodeInstrumentTypeLocalization localization = dataAccess.Query<BarcodeInstrumentTypeLocalization>().Where(m => m.BarcodeInstrumentType.BarcodeInstrumentTypeCode == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

                if (localization != null)
                {
                    dataAccess.Delete<BarcodeInstrumentTypeLocalization>(localization);
                }
            }
        }

        /// <summary>
        /// Loads all types, then runs one localization query per type, so the number of queries
        /// grows with the number of types. Description comes from the requested three-letter
        /// language if present, otherwise from the two-letter EN translation, otherwise it is left
        /// as loaded.
        /// </summary>
        public IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes(string threeLetterLanguageCode)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                List<BarcodeInstrumentType> barcodeTypes = dataAccess.Query<BarcodeInstrumentType>().ToList();
                foreach (BarcodeInstrumentType barcodeType in barcodeTypes)
                {
                    List<BarcodeInstrumentTypeLocalization> localizations = dataAccess.Query<BarcodeInstrumentTypeLocalization>().Where(x => x.BarcodeInstrumentType.Id == barcodeType.Id).ToList();
                    // Stored codes are trimmed and compared ignoring case, but the argument is not
                    // trimmed: a stored "ENG " matches "eng", while an argument of "eng " matches
                    // nothing.
                    BarcodeInstrumentTypeLocalization requestedLocalization = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Trim().Equals(threeLetterLanguageCode, StringComparison.OrdinalIgnoreCase));
                    // The English fallback is fixed here, whereas GetTranslations takes its
                    // default language as a parameter.
                    BarcodeInstrumentTypeLocalization englishLocalization = localizations.FirstOrDefault(x => x.Language.TwoLetterLanguageCode.Trim().Equals("EN", StringComparison.OrdinalIgnoreCase));

                    if (requestedLocalization != null)
                    {
                        barcodeType.Description = requestedLocalization.Description;
                    }
                    else if (englishLocalization != null)
                    {
                        barcodeType.Description = englishLocalization.Description;
                    }
                }

                // Copies into a new list typed as the interface; the entities in it carry the
                // Description values set in the loop.
                return barcodeTypes.ToList<IBarcodeInstrumentType>().ToList(); 
            }
        }
    }
}
