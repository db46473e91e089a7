/*
 * Manages sales lead types, keyed by code, with a Custom flag and localized descriptions per
 * language. FindByLanguage fills each type's Description with the text
 * Utility.GetLocalizedDescription picks for the language. The sync methods upsert or delete a type
 * or one of its localizations and find the type through FindByCode. A new localization is linked
 * to the type found by code, so the type should be synced before its localizations.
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
    class SalesLeadTypeService : ReadOnlyEntityService<ISalesLeadType>, ISalesLeadTypeService
    {
        public SalesLeadTypeService(IDataAccessComponent dac)
            : base(dac)
        { }

        public ISalesLeadType FindByCode(string code)
        {
            using (var da = Dac.Open())
            {
                // Returns the first type with this code, or null when none matches.
                return da.Query<SalesLeadType>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        public IEnumerable<ISalesLeadType> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                // All types are loaded inside the session. Each then gets one more query for its
                // localization rows, matched by Id, and its Description is overwritten in memory
                // only.
                var results = da.Query<SalesLeadType>().ToList();
                foreach (var type in results)
                    type.Description = Utility.GetLocalizedDescription(da.Query<SalesLeadTypeLocalization>().Where(x => x.LocalizedEntity.Id == type.Id), threeLetterLanguageCode);

                return results.ToList();
            }
        }

        public long AddUpdateFromSync(string code, bool custom)
        {
            using (var da = Dac.Open())
            {
                // The custom flag is applied only when the type is created. If "T1" already exists
                // with Custom false, a call with custom true saves it unchanged and it stays
                // false.
                var type = FindByCode(code) ?? new SalesLeadType { Code = code, Custom = custom };
                return da.Save(type);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var language = da.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // The lookup key is the type code plus the language code, and the first match is
                // the row that gets updated.
                var localization =
                    da.Query<SalesLeadTypeLocalization>()
                        .Where(x => x.LocalizedEntity.Code == code)
                        .Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode)
                        .FirstOrDefault();

                if (localization == null)
                {
                    // The new row links to the language and the type found by code. Either is null
                    // when no match exists.
                    localization = new SalesLeadTypeLocalization
                    {
                        Description = description,
                        Language = language,
                        LocalizedEntity = FindByCode(code)
                    };

                    return da.Save(localization);
                }

                // An existing localization is re-saved with the incoming description.
                localization.Description = description;
                return da.Save(localization);
            }
        }

        public void DeleteFromSync(string code)
        {
            using (var da = Dac.Open())
            {
                // Only the type row is deleted, and its localization rows are not removed here. A
                // code with no type does nothing.
                var entry = FindByCode(code);
                if (entry != null)
                    da.Delete(entry);
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var entry = da.Query<SalesLeadTypeLocalization>()
                    .Where(x => x.LocalizedEntity.Code == code)
                    .Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();

                if (entry != null)
                    da.Delete(entry);
            }
        }
    }
}
