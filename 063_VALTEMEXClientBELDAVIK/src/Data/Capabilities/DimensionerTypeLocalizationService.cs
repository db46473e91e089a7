/*
 * Returns the localized names of dimensioner types for one language as TypeLocalizationContract
 * objects, read through the data access component. GetTranslations first looks for rows matching a
 * three-letter language code and, only when none exist, repeats the same projection for a
 * two-letter default language code, so callers get either the requested language or the default.
 * Each call opens its own session and closes it before returning, and the returned list is fully
 * built by then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class DimensionerTypeLocalizationService : IDimensionerTypeLocalizationService
    {
        private readonly IDataAccessComponent _dac;
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        /// <summary>
        /// Both dependencies are stored as given; the constructor does not check them for null.
        /// </summary>
        public DimensionerTypeLocalizationService(IDataUpdateTrackingService dataUpdateTrackingService, IDataAccessComponent dac)
        {
            _dataUpdateTrackingService = dataUpdateTrackingService;
            _dac = dac;
        }

        /// <summary>
        /// Both codes are compared by exact equality in the queries, so they must match the stored
        /// Language values as written. Example: asking for "deu" with "en" as default returns the
        /// German rows if any exist, otherwise every English row; if neither language has rows, the
        /// result is an empty list, never null.
        /// </summary>
        public IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
        {
            using (var access = _dac.Open())
            {
                // ToList runs the filter in the database and loads the matching entities; the
                // Select that follows builds the contracts in memory while the session is still
                // open, reading each row's DimensionerType and Language.
                var result = access.Query<DimensionerTypeLocalization>().Where(loc => loc.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).ToList().Select(loc => new TypeLocalizationContract
                                                                                                                                                                       {
                                                                                                                                                                           TypeId = loc.DimensionerType.Id,
                                                                                                                                                                           TypeName = loc.DimensionerType.Type,
                                                                                                                                                                           ThreeLetterLanguageCode = loc.Language.ThreeLetterLanguageCode,
                                                                                                                                                                           TwoLetterLanguageCode = loc.Language.TwoLetterLanguageCode,
                                                                                                                                                                           Translation = loc.Description
                                                                                                                                                                       }).ToList();
                // The fallback only applies on zero rows; a language with even one translation
                // does not get its missing types filled in from the default language.
                if (!result.Any())
                {
                    result = access.Query<DimensionerTypeLocalization>().Where(loc => loc.Language.TwoLetterLanguageCode == twoLetterDefaultLanguageCode).ToList().Select(loc => new TypeLocalizationContract
                                                                                                                                                                              {
                                                                                                                                                                                  TypeId = loc.DimensionerType.Id,
                                                                                                                                                                                  TypeName = loc.DimensionerType.Type,
                                                                                                                                                                                  ThreeLetterLanguageCode = loc.Language.ThreeLetterLanguageCode,
                                                                                                                                                                                  TwoLetterLanguageCode = loc.Language.TwoLetterLanguageCode,
                                                                                                                                                                                  Translation = loc.Description
                                                                                                                                                                              }).ToList();
                }
                return result;
            }
        }
    }
}
