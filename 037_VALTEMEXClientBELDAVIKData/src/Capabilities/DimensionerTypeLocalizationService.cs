/*
 * Returns dimensioner type names translated into a requested language, falling back to a default
 * language when the requested one has no rows. Each localization row is loaded with its language
 * and dimensioner type, then projected in memory into a contract. The contract carries the type
 * id, the type name, both language codes and the translated description.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class DimensionerTypeLocalizationService : IDimensionerTypeLocalizationService
    {
        private readonly IDataAccessComponent _dac;
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        public DimensionerTypeLocalizationService(IDataUpdateTrackingService dataUpdateTrackingService, IDataAccessComponent dac)
        {
            _dataUpdateTrackingService = dataUpdateTrackingService;
            _dac = dac;
        }

        /// <summary>
        /// The first query matches on the three-letter code. The fallback query matches on the
        /// two-letter default code instead, so the two codes are compared against different
        /// columns.
        /// </summary>
        public IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
        {
            using (var dao = _dac.Open())
            {
                // ToList loads the entities before Select, so the contract projection runs in
                // memory while the session is still open.
                var translations = dao.Query<DimensionerTypeLocalization>()
                    .Where(loc => loc.Language.ThreeLetterLanguageCode == threeLetterLanguageCode)
                    .ToList().Select(loc => new TypeLocalizationContract
                    {
                        TypeId = loc.DimensionerType.Id,
                        TypeName = loc.DimensionerType.Type,
                        ThreeLetterLanguageCode = loc.Language.ThreeLetterLanguageCode,
                        TwoLetterLanguageCode = loc.Language.TwoLetterLanguageCode,
                        Translation = loc.Description
                    }).ToList();

                // The fallback runs only when the requested language has no rows at all. Example:
                // "deu" with no rows and default "en" returns the English descriptions, and if
                // "en" also has none, an empty list is returned.
                if (!translations.Any())
                {
                    translations = dao.Query<DimensionerTypeLocalization>()
                        .Where(loc => loc.Language.TwoLetterLanguageCode == twoLetterDefaultLanguageCode)
                        .ToList().Select(loc => new TypeLocalizationContract
                        {
                            TypeId = loc.DimensionerType.Id,
                            TypeName = loc.DimensionerType.Type,
                            ThreeLetterLanguageCode = loc.Language.ThreeLetterLanguageCode,
                            TwoLetterLanguageCode = loc.Language.TwoLetterLanguageCode,
                            Translation = loc.Description
                        }).ToList();
                }

                return translations;
            }
        }
    }
}
