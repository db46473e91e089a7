/*
 * Reads and maintains dimensioner types and their per-language descriptions. Each method opens its
 * own scope from the injected component and finishes its work, including materializing results,
 * before disposing it. Writes that come from downloads go through stored procedures returning a
 * long, while deletes load the matching entity by query and remove it only if found. The two
 * localized readers overwrite the Description of the loaded entities: one through
 * Utility.GetLocalizedDescription, the other by an explicit requested-language-then-EN fallback.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    public class DimensionerTypeService : IDimensionerTypeService
    {
        private readonly IDataAccessComponent _dac;

        public DimensionerTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IEnumerable<IDimensionerType> GetAllDimensionerType()
        {
            using (var dac = _dac.Open())
            {
                // The query is materialized inside the using block, before this scope is
                // disposed.
                return dac.Query<DimensionerType>().Select(dt => dt).ToList();
            }
        }

        public IDimensionerType GetDimensionerTypeByType(string type)
        {
            using (var dac = _dac.Open())
            {
                // FirstOrDefault returns null when no type matches, and it picks one row without
                // error if several do.
                return dac.Query<DimensionerType>().Where(dt => dt.Type == type).FirstOrDefault();
            }
        }

        public long AddUpdateDimensionerTypeDownload(string type)
        {
            using (var dac = _dac.Open())
            {
                var parameters = new List<IParameter>
                {
                    dac.GetParameter("Type", type)
                };

                return dac.ExecuteScalar<long>("AddUpdateDimensionerTypeDownload", parameters);
            }
        }

        public long AddUpdateDimensionerTypeLocalizationDownload(System.Tuple<string, string, string> download)
        {
            using (var dac = _dac.Open())
            {
                // The tuple is positional: Item1 is the three-letter language code, Item2 the
                // description and Item3 the dimensioner type's Type value.
                var parameters = new List<IParameter>
                {
                    dac.GetParameter("ThreeLetterLanguageCode", download.Item1),
                    dac.GetParameter("Description", download.Item2),
                    dac.GetParameter("DimensionerTypeType", download.Item3)
                };

                return dac.ExecuteScalar<long>("AddUpdateDimensionerTypeLocalizationDownload", parameters);
            }
        }

        public IDimensionerType GetDimensionerType(long id, string threeLetterLanguageCode)
        {
            using (var dac = _dac.Open())
            {
                var dimensionerType = dac.Read<DimensionerType>(id);
                // All localization rows for this type are loaded and passed as ILocalization
                // items, together with the requested code, to pick the description that replaces
                // the stored one.
                dimensionerType.Description =
                    Utility.GetLocalizedDescription(dac.Query<DimensionerTypeLocalization>().Where(x => x.DimensionerType.Id == dimensionerType.Id).ToList().Cast<ILocalization>().ToList(), threeLetterLanguageCode);

                return dimensionerType;
            }
        }

        public void DeleteDimensionerType(string type)
        {
            using (var dac = _dac.Open())
            {
                // SingleOrDefault throws if several types share this value, and a missing type is
                // ignored.
                var dimensionerType = dac.Query<DimensionerType>().Where(m => m.Type == type).SingleOrDefault();

                if (dimensionerType != null)
                {
                    dac.Delete(dimensionerType);
                }
            }
        }

        public void DeleteDimensionerTypeLocalization(string type, string threeLetterLanguageCode)
        {
            using (var dac = _dac.Open())
            {
                // The filter spans both the type and its language, so one row per type and
                // language is expected; more than one makes SingleOrDefault throw.
                var dimensionerTypeLocalization = dac.Query<DimensionerTypeLocalization>()
                    .Where(m => m.DimensionerType.Type == type && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();

                if (dimensionerTypeLocalization != null)
                {
                    dac.Delete(dimensionerTypeLocalization);
                }
            }
        }

        public IList<IDimensionerType> GetAllDimensionerType(string threeLetterLanguageCode)
        {
            using (var dac = _dac.Open())
            {
                var dimensionerTypes = dac.Query<DimensionerType>().ToList();
                foreach (var dimensionerType in dimensionerTypes)
                {
                    var localizations = dac.Query<DimensionerTypeLocalization>().Where(x => x.DimensionerType.Id == dimensionerType.Id).ToList();

                    // Stored language codes are trimmed and compared ignoring case, so a row
                    // holding "deu " matches a request for "DEU". The EN fallback matches on the
                    // two-letter code, not the three-letter one.
                    var localization = localizations.FirstOrDefault(x => x.Language.ThreeLetterLanguageCode.Trim().Equals(threeLetterLanguageCode, System.StringComparison.OrdinalIgnoreCase));
                    var englishLocalization = localizations.FirstOrDefault(x => x.Language.TwoLetterLanguageCode.Trim().Equals("EN", System.StringComparison.OrdinalIgnoreCase));

                    // Example: with rows for EN and FRA and a request for FRA, the FRA text wins,
                    // while a request for DEU gets the EN text.
                    if (localization != null)
                    {
                        dimensionerType.Description = localization.Description;
                    }
                    else if (englishLocalization != null)
                    {
                        // If a type has neither the requested language nor an EN entry,
                        // its stored description is kept.
                        dimensionerType.Description = englishLocalization.Description;
                    }
                }
                return dimensionerTypes.ToList().Cast<IDimensionerType>().ToList();
            }
        }
    }
}
