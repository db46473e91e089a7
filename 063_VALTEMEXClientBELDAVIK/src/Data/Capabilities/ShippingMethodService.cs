/*
 * Keeps shipping method records and their translated descriptions in step with sync calls and
 * serves them by code or language. Every method opens a short-lived scope from Dac and disposes it
 * before returning. AddUpdateLocalizationFromSync expects AddUpdateFromSync to have run for the
 * same code, because a new localization is linked to whatever FindByCode returns.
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
        public ShippingMethodService(IDataAccessComponent dac) : base(dac)
        {
        }

        /// <summary>
        /// FirstOrDefault yields null for an unknown code; with duplicate codes only the first
        /// match is returned.
        /// </summary>
        public IShippingMethod FindByCode(string code)
        {
            using (var da = Dac.Open())
                return da.Query<ShippingMethod>().Where(m => m.Code == code).FirstOrDefault();
        }

        public IEnumerable<IShippingMethod> FindByLanguage(string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                // Materializing the methods with ToList lets the loop assign Description on
                // in-memory entities while the scope stays open for the per-item localization
                // queries.
                var shippingMethods = da.Query<ShippingMethod>().ToList();
                foreach (var shippingMethod in shippingMethods)
                    shippingMethod.Description =
                        da.Query<ShippingMethodLocalization>().Where(x => x.LocalizedEntity.Id == shippingMethod.Id)
                            .GetLocalizedDescription(threeLetterLanguageCode);

                // Returns the list of translated entities; the Description values are set on these
                // objects, not stored.
                return shippingMethods.ToList();
            }
        }

        /// <summary>
        /// Upsert by code: an existing method is saved unchanged, a missing one is created with
        /// just its Code, and the value Save returns is passed back.
        /// </summary>
        public long AddUpdateFromSync(string code)
        {
            using (var da = Dac.Open())
            {
                IShippingMethod shippingMethod = FindByCode(code);
                if (shippingMethod == null)
                {
                    shippingMethod = new ShippingMethod {Code = code};

                }

                var id = da.Save(shippingMethod);
                return id;
            }
        }


        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                // Resolved before branching so a new localization can reference the Language
                // entity.
                var language = da.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                var currentShippingMethodLocalization = da.Query<ShippingMethodLocalization>().Where(x => x.LocalizedEntity.Code == code)
                    .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // No translation yet for this code and language, so a new one is built; otherwise
                // the existing row keeps its links and gets the new description.
                if (currentShippingMethodLocalization == null)
                {
                    var localization = new ShippingMethodLocalization { Description = description, Language = language, LocalizedEntity = FindByCode(code) };
                    var id = da.Save(localization);
                    return id;
                }
                else
                {
                    currentShippingMethodLocalization.Description = description;
                    var id = da.Save(currentShippingMethodLocalization);
                    return id;
                }
            }
        }


        /// <summary>
        /// Removes the shipping method matching the code if one exists; otherwise returns without
        /// doing anything.
        /// </summary>
        public void DeleteFromSync(string code)
        {
            using (var da = Dac.Open())
            {
                IShippingMethod shippingMethod = FindByCode(code);
                if (shippingMethod != null)
                {
                    da.Delete(shippingMethod);
                }
            }
        }

        /// <summary>
        /// Deletes at most one translation, the first match for this code and language.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var currentShippingMethodLocalization = da.Query<ShippingMethodLocalization>().Where(x => x.LocalizedEntity.Code == code)
                    .FirstOrDefault(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode);
                if (currentShippingMethodLocalization != null)
                {
                    da.Delete(currentShippingMethodLocalization);
                }
            }
        }
    }
}
