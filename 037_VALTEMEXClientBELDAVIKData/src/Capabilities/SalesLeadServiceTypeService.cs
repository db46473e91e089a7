/*
 * Manages sales lead service types, keyed by code alone, and their localized descriptions per
 * language. FindByLanguage fills each type's Description with the text
 * Utility.GetLocalizedDescription picks for the requested language. The sync methods upsert or
 * delete types and localizations and find the type through FindByCode. A new localization is
 * linked to the type found by code, so a type should be synced first. Deleting a type removes all
 * of its localization rows before the type itself.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class SalesLeadServiceTypeService : ReadOnlyEntityService<ISalesLeadServiceType>, ISalesLeadServiceTypeService
    {
        public SalesLeadServiceTypeService(IDataAccessComponent dac)
            : base(dac)
        { }

        public ISalesLeadServiceType FindByCode(string code)
        {
            using (var da = Dac.Open())
            {
                // Returns the first service type with this code, or null when none matches.
                return da.Query<SalesLeadServiceType>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        public IEnumerable<ISalesLeadServiceType> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                // All service types are loaded first. Each then gets one extra query for its own
                // localization rows, matched by Id, and its Description is replaced in memory
                // only.
                var results = da.Query<SalesLeadServiceType>().ToList();
                foreach (var type in results)
                    type.Description = type.Description = Utility.GetLocalizedDescription(da.Query<SalesLeadServiceTypeLocalization>().Where(x => x.LocalizedEntity.Id == type.Id), threeLetterLanguageCode);

                return results.ToList();
            }
        }

        public long AddUpdateFromSync(string code)
        {
            using (var da = Dac.Open())
            {
                // For code "S1", an existing type is saved again as is; otherwise a new type with
                // that code is created and saved.
                var type = FindByCode(code) ?? new SalesLeadServiceType { Code = code };
                return da.Save(type);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var language = da.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // Matches on the type code and the language code. The first match is updated;
                // otherwise a new row is built below.
                var localization =
                    da.Query<SalesLeadServiceTypeLocalization>()
                        .Where(x => x.LocalizedEntity.Code == code)
                        .Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode)
                        .FirstOrDefault();

                if (localization == null)
                {
                    // The new row links to the language found above and to the type found by code.
                    // Either is null when no match exists.
                    localization = new SalesLeadServiceTypeLocalization
                    {
                        Description = description,
                        Language = language,
                        LocalizedEntity = FindByCode(code)
                    };

                    return da.Save(localization);
                }

                // An existing localization takes the new description before it is saved.
                localization.Description = description;
                return da.Save(localization);
            }
        }

        public void DeleteFromSync(string code)
        {
            using (var da = Dac.Open())
            {

                // Localizations pointing at this code are deleted first, so none is left referring
                // to a type that has been removed.
                foreach (var entry in da.Query<SalesLeadServiceTypeLocalization>().Where(x => x.LocalizedEntity.Code == code))
                    da.Delete(entry);

                var root = FindByCode(code);
                // A code with no type skips this delete, but any localizations under that code
                // have already been removed above.
                if (root != null)
                    da.Delete(root);
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var entry = da.Query<SalesLeadServiceTypeLocalization>()
                    .Where(x => x.LocalizedEntity.Code == code)
                    .Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();

                if (entry != null)
                    da.Delete(entry);
            }
        }
    }
}
