/*
 * Reads and synchronizes ship-to type records and their per-language localizations through the
 * data access component held by the base class. Lookups go by code, and the sync methods use
 * FindByCode to choose between insert and update, or to see whether anything exists to delete.
 * Each method opens its own scope with Dac.Open; FindByCode, called from the sync methods, opens a
 * second one while the outer scope is still open.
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
    internal class ShipToTypeService : ReadOnlyEntityService<IShipToType>, IShipToTypeService
    {
        public ShipToTypeService(IDataAccessComponent dac) : base(dac)
        {
        }

        /// <summary>
        /// Returns the first ship-to type whose Code equals the argument, or null when none
        /// matches.
        /// </summary>
        public IShipToType FindByCode(string code)
        {
            using (var da = Dac.Open())
                return da.Query<ShipToType>().Where(m => m.Code == code).FirstOrDefault();
        }

        public IEnumerable<IShipToType> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                // Loads every type first, then issues one localization query per type, so 20 types
                // cost 21 queries.
                var shipToTypes = da.Query<ShipToType>().ToList();
                // Overwrites each entity's Description with the text GetLocalizedDescription picks
                // for the requested three-letter code.
                foreach (var shipToType in shipToTypes)
                    shipToType.Description =
                        da.Query<ShipToTypeLocalization>().Where(x => x.LocalizedEntity.Id == shipToType.Id)
                            .GetLocalizedDescription(threeLetterLanguageCode);

                return shipToTypes.ToList();
            }
        }

        /// <summary>
        /// Creates an unsaved entity with only Code set when the code is unknown; either way the
        /// entity is saved and Save's result is returned.
        /// </summary>
        public long AddUpdateFromSync(string code)
        {
            using (var da = Dac.Open())
            {
                IShipToType shipToType = FindByCode(code);
                if (shipToType == null)
                {
                    shipToType = new ShipToType { Code = code };

                }

                var id = da.Save(shipToType);
                return id;
            }
        }


        /// <summary>
        /// A localization is matched on both the entity code and the language code; when none
        /// exists a new one is linked to the Language row and the entity found by code, otherwise
        /// only Description changes. The entity for the code must be synced first for the new link
        /// to have a target.
        /// </summary>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var language = da.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                var currentShipToTypeLocalization = da.Query<ShipToTypeLocalization>().Where(x => x.LocalizedEntity.Code == code)
                    .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (currentShipToTypeLocalization == null)
                {
                    var localization = new ShipToTypeLocalization { Description = description, Language = language, LocalizedEntity = FindByCode(code) };
                    var id = da.Save(localization);
                    return id;
                }
                else
                {
                    currentShipToTypeLocalization.Description = description;
                    var id = da.Save(currentShipToTypeLocalization);
                    return id;
                }
            }
        }


        public void DeleteFromSync(string code)
        {
            using (var da = Dac.Open())
            {
                IShipToType shipToType = FindByCode(code);
                // An unknown code is ignored.
                if (shipToType != null)
                {
                    da.Delete(shipToType);
                }
            }
        }

        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var currentShipToTypeLocalization = da.Query<ShipToTypeLocalization>().Where(x => x.LocalizedEntity.Code == code)
                    .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // Nothing happens when no localization matches the code and language pair.
                if (currentShipToTypeLocalization != null)
                {
                    da.Delete(currentShipToTypeLocalization);
                }
            }
        }
    }
}
