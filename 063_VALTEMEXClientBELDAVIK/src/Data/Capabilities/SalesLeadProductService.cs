/*
 * Serves sales lead products identified by a code and division pair, and keeps them and their
 * per-language descriptions in step with incoming sync calls. Every method opens its own data
 * access scope from Dac and disposes it when done; FindByCodeAndDivision opens a separate scope of
 * its own even when another method calls it. The sync methods act as upserts and conditional
 * deletes keyed on code and division, plus the three-letter language code for localizations.
 * Localized reads overwrite each loaded product's Description with the text
 * Utility.GetLocalizedDescription picks from that product's localization rows.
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
    internal class SalesLeadProductService : ReadOnlyEntityService<ISalesLeadProduct>, ISalesLeadProductService
    {
        
        #region Public methods
        
        public SalesLeadProductService(IDataAccessComponent dac) : base(dac) { }

        /// <summary>
        /// Returns the first product matching both code and division, or null when none does; no
        /// ordering is applied, so with duplicates the query decides which one wins.
        /// </summary>
        public ISalesLeadProduct FindByCodeAndDivision(string code, string division)
        {
            using(var dataAccess = Dac.Open())
            {
                return dataAccess.Query<SalesLeadProduct>().Where(m => m.Code == code && m.Division == division).FirstOrDefault();
            }
        }
        
        public IEnumerable<ISalesLeadProduct> FindByDivisionAndLanguage(string division, string threeLetterLanguageCode) 
        {
            using(var dataAccess = Dac.Open())
            {
                // Products are materialized before the scope closes; then one localization query
                // per product, filtered by its Id, feeds GetLocalizedDescription. The new
                // Description lives only on these loaded objects and is not saved.
                List<SalesLeadProduct> serviceTypes = dataAccess.Query<SalesLeadProduct>().Where(m => m.Division == division).ToList();
                foreach (var serviceType in serviceTypes)
                    serviceType.Description = serviceType.Description = Utility.GetLocalizedDescription(dataAccess.Query<SalesLeadProductLocalization>().Where(x => x.LocalizedEntity.Id == serviceType.Id), threeLetterLanguageCode);
                return serviceTypes.ToList();
            }
        }

        #endregion

        #region ServiceActions

        /// <summary>
        /// Upsert keyed by code and division: a found product is saved as is, with no field copied
        /// onto it, while a new one gets only code and division set; the result is whatever Save
        /// returns.
        /// </summary>
        public long AddUpdateFromSync(string code, string division)
        {
            using(var dataAccess = Dac.Open())
            {
                var product = FindByCodeAndDivision(code, division);
                if (product == null)
                {
                    product = new SalesLeadProduct();
                    product.Code = code;
                    product.Division = division;
                }
                return dataAccess.Save(product);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string division, string description, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                // FirstOrDefault yields null when no Language row has this code, and that value is
                // used as it is below.
                Language language = dataAccess.Query<Language>().Where(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();
                // Matches on product code, division and language code together, so one product in
                // one language maps to one localization row.
                SalesLeadProductLocalization salesLeadProductlocalization = dataAccess.Query<SalesLeadProductLocalization>().Where(x => x.LocalizedEntity.Code == code).Where(x => x.LocalizedEntity.Division == division).Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();

                if (salesLeadProductlocalization == null)
                {
                    // The product is looked up again by code and division, so AddUpdateFromSync
                    // must have created it first; otherwise LocalizedEntity is set to null.
                    return dataAccess.Save<SalesLeadProductLocalization>(new SalesLeadProductLocalization()
                    {
                        Description = description,
                        Language = language,
                        LocalizedEntity = FindByCodeAndDivision(code, division)
                    });
                }
                else
                {
                    // For an existing row only the description changes; its language and product
                    // link stay as they were.
                    salesLeadProductlocalization.Description = description;
                    return dataAccess.Save<SalesLeadProductLocalization>(salesLeadProductlocalization);

                }
            }
        }

        /// <summary>
        /// Does nothing when no product matches code and division.
        /// </summary>
        public void DeleteFromSync(string code, string division)
        {
            using (var dataAccess = Dac.Open())
            {
                ISalesLeadProduct product = FindByCodeAndDivision(code, division);
                if (product != null)
                {
                    dataAccess.Delete<ISalesLeadProduct>(product);
                }
            }
        }

        /// <summary>
        /// Removes only the localization for this one language; a missing row is a no-op.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string division, string threeLetterLanguageCode)
        {
            using (var dataAccess = Dac.Open())
            {
                SalesLeadProductLocalization salesLeadProductlocalization = dataAccess.Query<SalesLeadProductLocalization>().Where(x => x.LocalizedEntity.Code == code).Where(x => x.LocalizedEntity.Division == division).Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();
                if (salesLeadProductlocalization != null)
                {
                    dataAccess.Delete(salesLeadProductlocalization);
                }
            }
        }

        #endregion;
    }
}
