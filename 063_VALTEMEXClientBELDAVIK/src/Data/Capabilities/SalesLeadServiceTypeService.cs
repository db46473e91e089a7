/*
 * Serves sales lead service types identified by code alone, and applies sync calls that create,
 * update or delete the types and their per-language descriptions. Each method opens and disposes
 * its own data access scope from Dac, and FindByCode opens another one when it is called from
 * within these methods. Sync upserts reuse the row found by code, or by code and language for a
 * localization, and deletes skip rows that do not exist. Here, deleting a type first deletes every
 * localization that points to it, then the type itself.
 */
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using System.Collections.Generic;
using System.Linq;
namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SalesLeadServiceTypeService : ReadOnlyEntityService<ISalesLeadServiceType>, ISalesLeadServiceTypeService
    {
        #region Public methods

        public SalesLeadServiceTypeService(IDataAccessComponent dac) : base(dac) { }

        /// <summary>
        /// Returns the first type with this code, or null when none matches.
        /// </summary>
        public ISalesLeadServiceType FindByCode(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                return dataAccess.Query<SalesLeadServiceType>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        public IEnumerable<ISalesLeadServiceType> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // All types are loaded with no filter, then each gets one localization query by
                // its Id to pick the description for the requested language.
                List<SalesLeadServiceType> types = dataAccess.Query<SalesLeadServiceType>().ToList();
                foreach (var type in types)
                    type.Description = type.Description = Utility.GetLocalizedDescription(dataAccess.Query<SalesLeadServiceTypeLocalization>().Where(x => x.LocalizedEntity.Id == type.Id), threeLetterLanguageCode);
                return types.ToList();
            }
        }

        #endregion

        #region ServiceActions

        /// <summary>
        /// Upsert by code: an existing type is saved unchanged, a new one gets only its code.
        /// </summary>
        public long AddUpdateFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                ISalesLeadServiceType type = FindByCode(code);
                if (type == null)
                {
                    type = new SalesLeadServiceType();
                    type.Code = code;
                }
                return dataAccess.Save(type);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // FirstOrDefault gives null when no Language row has this code; that value is
                // stored on a new localization as is.
                Language language = dataAccess.Query<Language>().Where(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();
                // Matched on type code and language code, so each type has at most one
                // localization per language that this code will find.
                var loc = dataAccess.Query<SalesLeadServiceTypeLocalization>().Where(x => x.LocalizedEntity.Code == code).Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();

                if (loc == null)
                {
                    // The type is found again by code, so it must already exist; if it does not,
                    // LocalizedEntity is set to null.
                    return dataAccess.Save<SalesLeadServiceTypeLocalization>(new SalesLeadServiceTypeLocalization()
                    {
                        Description = description,
                        Language = language,
                        LocalizedEntity = FindByCode(code)
                    });
                }
                else
                {
                    // An existing localization only gets its description replaced.
                    loc.Description = description;
                    return dataAccess.Save<SalesLeadServiceTypeLocalization>(loc);

                }
            }
        }

        public void DeleteFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                // Localizations for the code are deleted before the type, so no localization row
                // is left pointing at a deleted type.
                foreach (var loc in dataAccess.Query<SalesLeadServiceTypeLocalization>().Where(x => x.LocalizedEntity.Code == code))
                {
                    dataAccess.Delete<SalesLeadServiceTypeLocalization>(loc);
                }
                // Missing types are skipped, so repeating this call does nothing more.
                ISalesLeadServiceType type = FindByCode(code);
                if (type != null)
                {
                    dataAccess.Delete<ISalesLeadServiceType>(type);
                }
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // Deletes only the localization for the given language; the type and its other
                // languages remain.
                SalesLeadServiceTypeLocalization loc = dataAccess.Query<SalesLeadServiceTypeLocalization>().Where(x => x.LocalizedEntity.Code == code).Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();
                if (loc != null)
                {
                    dataAccess.Delete(loc);
                }
            }
        }

        #endregion;
    }
}
