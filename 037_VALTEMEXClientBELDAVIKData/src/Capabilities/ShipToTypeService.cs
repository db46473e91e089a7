/*
 * Reads ship-to types from the data store and applies sync changes to them and to their
 * per-language localizations, finding rows by their Code. Each method opens its own connection
 * through the Dac inherited from the base class and disposes it before returning. The sync methods
 * either insert or update, or delete only when a row is present: a missing row is created on add
 * and skipped on delete.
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
        public ShipToTypeService(IDataAccessComponent dac)
            : base(dac)
        {
        }

        /// <summary>
        /// Returns the first ship-to type whose Code equals the given code, or null when none
        /// matches. AddUpdateFromSync and DeleteFromSync use that null to choose between inserting
        /// and updating, or deleting and skipping.
        /// </summary>
        public IShipToType FindByCode(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                return (from m in dataAccess.Query<ShipToType>()
                        where m.Code == code
                        select m).FirstOrDefault();
            }
        }

        /// <summary>
        /// Loads all ship-to types, then builds one localization query for each type and puts the
        /// result of GetLocalizedDescription into that type's Description. For example, three types
        /// lead to three more localization queries. The descriptions are set only on the returned
        /// objects and are never saved.
        /// </summary>
        public IEnumerable<IShipToType> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                var types = dataAccess.Query<ShipToType>().ToList();
                foreach (var type in types)
                {
                    type.Description = dataAccess.Query<ShipToTypeLocalization>()
                        .Where(x => x.LocalizedEntity.Id == type.Id)
                        .GetLocalizedDescription(threeLetterLanguageCode);
                }
                return types.ToList();
            }
        }

        /// <summary>
        /// FindByCode opens a separate connection, so the lookup and the Save run on different
        /// connections. With no match, a new type holding only the code is saved. Otherwise the
        /// existing type is saved again unchanged, and the value Save returns is passed back.
        /// </summary>
        public long AddUpdateFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                IShipToType m = FindByCode(code) ??
                                    new ShipToType { Code = code };
                return dataAccess.Save(m);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // The language is found by its three-letter code, and the localization by both the
                // type's code and that language code.
                var lang =
                    dataAccess.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);

                var localization =
                    dataAccess.Query<ShipToTypeLocalization>()
                        .Where(x => x.LocalizedEntity.Code == code)
                        .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);

                if (localization == null)
                {
                    // A new localization is built from the description, the language found above
                    // and the type from FindByCode. Either of those two may be null if no matching
                    // row exists.
                    localization = new ShipToTypeLocalization { Description = description, Language = lang, LocalizedEntity = FindByCode(code) };
                    return dataAccess.Save(localization);
                }
                // An existing localization keeps its language and type link; only its description
                // is replaced before saving.
                localization.Description = description;
                return dataAccess.Save(localization);
            }
        }

        /// <summary>
        /// Deletes the type with this code if one exists; an unknown code does nothing.
        /// </summary>
        public void DeleteFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                IShipToType lt = FindByCode(code);
                if (lt != null)
                {
                    dataAccess.Delete(lt);
                }
            }
        }

        /// <summary>
        /// Removes only the localization that matches both the type code and the language code;
        /// nothing happens when none matches.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
              var  localization = dataAccess.Query<ShipToTypeLocalization>()
                    .Where(x => x.LocalizedEntity.Code == code)
                    .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);

                if (localization != null)
                {
                    dataAccess.Delete(localization);
                }
            }
        }
    }
}
