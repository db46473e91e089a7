/*
 * Keeps shipping methods and their per-language localizations in step with sync input, finding
 * rows by their Code, and reads the methods with descriptions in a chosen language. Every method
 * opens a connection from the inherited Dac and disposes it when done. Adds insert or update, and
 * deletes run only when the row exists, so an unknown code never raises an error here.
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
    internal class ShippingMethodService : ReadOnlyEntityService<IShippingMethod>, IShippingMethodService
    {
        public ShippingMethodService(IDataAccessComponent dac)
            : base(dac)
        {
        }

        /// <summary>
        /// Returns the first shipping method with a matching Code, or null. The sync methods below
        /// call it to decide whether a row already exists.
        /// </summary>
        public IShippingMethod FindByCode(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                return (from m in dataAccess.Query<ShippingMethod>()
                        where m.Code == code
                        select m).FirstOrDefault();
            }
        }

        /// <summary>
        /// Materializes all shipping methods first, then sets each one's Description from a
        /// separate localization query passed to GetLocalizedDescription. The result is one extra
        /// query per method, and the descriptions stay in memory only and are not saved back.
        /// </summary>
        public IEnumerable<IShippingMethod> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                var types = dataAccess.Query<ShippingMethod>().ToList();
                foreach (var type in types)
                {
                    type.Description = dataAccess.Query<ShippingMethodLocalization>()
                        .Where(x => x.LocalizedEntity.Id == type.Id)
                        .GetLocalizedDescription(threeLetterLanguageCode);
                }
                return types.ToList();
            }
        }

        /// <summary>
        /// When no method has this code, a new ShippingMethod carrying just the code is saved;
        /// otherwise the loaded one is saved as is. FindByCode uses its own connection, separate
        /// from the one opened here.
        /// </summary>
        public long AddUpdateFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                IShippingMethod m = FindByCode(code) ??
                                    new ShippingMethod {Code = code};
                return dataAccess.Save(m);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // The lookup needs both the type code and the three-letter code, so each language
                // is handled separately.
                var lang =
                    dataAccess.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);

                var localization =
                    dataAccess.Query<ShippingMethodLocalization>()
                        .Where(x => x.LocalizedEntity.Code == code)
                        .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);

                if (localization == null)
                {
                    // A missing localization is created with the language and method found by
                    // code. Either link is null when its row does not exist.
                    localization = new ShippingMethodLocalization { Description = description, Language = lang, LocalizedEntity = FindByCode(code) };
                    return dataAccess.Save(localization);
                }
                // For an existing localization only the description changes; its language and
                // method stay as they were.
                localization.Description = description;
                return dataAccess.Save(localization);
            }
        }

        /// <summary>
        /// The method is deleted only when FindByCode finds it; otherwise the call has no effect.
        /// </summary>
        public void DeleteFromSync(string code)
        {
            using (var dataAccess = Dac.Open())
            {
                IShippingMethod lt = FindByCode(code);
                if (lt != null)
                {
                    dataAccess.Delete(lt);
                }
            }
        }

        /// <summary>
        /// Deletes the single localization for this method code and language if one exists, and
        /// does nothing otherwise.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
              var  localization = dataAccess.Query<ShippingMethodLocalization>()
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
