/*
 * Serves sales lead types identified by code, each carrying a Custom flag, and applies sync calls
 * that create, update or delete types and their per-language descriptions. Every method opens and
 * disposes its own data access scope from Dac, and FindByCode opens a separate one when called
 * from inside them. Upserts reuse the row found by code, or by code and language for a
 * localization. Localized reads replace each type's Description in memory using
 * Utility.GetLocalizedDescription.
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
    internal class SalesLeadTypeService : ReadOnlyEntityService<ISalesLeadType>, ISalesLeadTypeService
    {
        #region Public methods

        public SalesLeadTypeService(IDataAccessComponent dac) : base(dac) { }

        /// <summary>
        /// Returns the first type with this code, or null when none exists.
        /// </summary>
        public ISalesLeadType FindByCode(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                return dataAccess.Query<SalesLeadType>().Where(m => m.Code == code).FirstOrDefault();
            }
        }

        public IEnumerable<ISalesLeadType> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // Loads every type, then runs one localization query per type by its Id;
                // Descriptions change only on the returned objects.
                List<SalesLeadType> salesLeadTypes = dataAccess.Query<SalesLeadType>().ToList();
                foreach (var salesLeadType in salesLeadTypes)
                    salesLeadType.Description = Utility.GetLocalizedDescription(dataAccess.Query<SalesLeadTypeLocalization>().Where(x => x.LocalizedEntity.Id == salesLeadType.Id), threeLetterLanguageCode);
                return salesLeadTypes.ToList();
            }
        }

        #endregion

        #region ServiceActions

        /// <summary>
        /// The custom flag is applied only when a new type is created; for an existing type it is
        /// ignored and the stored Custom value stays.
        /// </summary>
        public long AddUpdateFromSync(string code, bool custom)
        {
            using (var dataAccess = Dac.Open())
            {
                ISalesLeadType type = FindByCode(code);
                if (type == null)
                {
                    type = new SalesLeadType();
                    type.Code = code;
                    type.Custom = custom;
                }
                return dataAccess.Save(type);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // Null when no Language row has this three-letter code; used as is for a new
                // localization.
                Language language = dataAccess.Query<Language>().Where(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();
                // Lookup key is type code plus language code, so an update replaces the
                // description for that one language.
                SalesLeadTypeLocalization salesLeadTypelocalization = dataAccess.Query<SalesLeadTypeLocalization>().Where(x => x.LocalizedEntity.Code == code).Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();

                if (salesLeadTypelocalization == null)
                {
                    // Links to the type found by code, so AddUpdateFromSync must have run first or
                    // LocalizedEntity becomes null.
                    return dataAccess.Save<SalesLeadTypeLocalization>(new SalesLeadTypeLocalization()
                    {
                        Description = description,
                        Language = language,
                        LocalizedEntity = FindByCode(code)
                    });
                }
                else
                {
                    // Only the description is rewritten; language and type link are kept.
                    salesLeadTypelocalization.Description = description;
                    return dataAccess.Save<SalesLeadTypeLocalization>(salesLeadTypelocalization);

                }
            }
        }

        /// <summary>
        /// Only the type row is deleted here; its localization rows are not queried or removed by
        /// this method.
        /// </summary>
        public void DeleteFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                ISalesLeadType type = FindByCode(code);
                if (type != null)
                {
                    dataAccess.Delete<ISalesLeadType>(type);
                }
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // Removes one language's localization if present; absent rows are ignored.
                SalesLeadTypeLocalization salesLeadTypelocalization = dataAccess.Query<SalesLeadTypeLocalization>().Where(x => x.LocalizedEntity.Code == code).Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();
                if (salesLeadTypelocalization != null)
                {
                    dataAccess.Delete(salesLeadTypelocalization);
                }
            }
        }

        #endregion;
    }
}
