/*
 * Reads and writes sales lead products, each identified by a code plus a division, along with
 * their description rows per language. Every method opens its own session from Dac and disposes it
 * on exit, and the sync methods call FindByCodeAndDivision, which opens a separate session, to
 * find the product row. A localization created here is linked to the product found by code and
 * division, so the product should be synced before its localizations.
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
    class SalesLeadProductService : ReadOnlyEntityService<ISalesLeadProduct>, ISalesLeadProductService
    {
        public SalesLeadProductService(IDataAccessComponent dac)
            : base(dac)
        { }

        public ISalesLeadProduct FindByCodeAndDivision(string code, string division)
        {
            using (var da = Dac.Open())
            {
                // Both code and division must match. With no match the result is null.
                // FirstOrDefault runs the query before the session is disposed.
                return da.Query<SalesLeadProduct>().Where(m => m.Code == code && m.Division == division).FirstOrDefault();
            }
        }

        public IEnumerable<ISalesLeadProduct> FindByDivisionAndLanguage(string division, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                // ToList runs the query inside the session. Each product then costs one more query
                // for its localization rows, matched by its Id, and its Description is replaced in
                // memory only, since nothing is saved here.
                var results = da.Query<SalesLeadProduct>().Where(m => m.Division == division).ToList();
                foreach (var product in results)
                    product.Description = product.Description = Utility.GetLocalizedDescription(da.Query<SalesLeadProductLocalization>().Where(x => x.LocalizedEntity.Id == product.Id), threeLetterLanguageCode);

                return results.ToList();
            }
        }

        public long AddUpdateFromSync(string code, string division)
        {
            using (var da = Dac.Open())
            {
                // This is an upsert by key. For code "P1" and division "D1", an existing row is
                // saved again unchanged; otherwise a new product with those two values is created
                // and saved.
                var product = FindByCodeAndDivision(code, division) ?? new SalesLeadProduct { Code = code, Division = division };
                return da.Save(product);
            }
        }

        public long AddUpdateLocalizationFromSync(string code, string division, string description, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var language = da.Query<Language>().FirstOrDefault(x => x.ThreeLetterLanguageCode == threeLetterLanguageCode);
                // The lookup key is the product's code and division plus the language code, and
                // the first match is the row that gets updated.
                var localization =
                    da.Query<SalesLeadProductLocalization>()
                        .Where(x => x.LocalizedEntity.Code == code)
                        .Where(x => x.LocalizedEntity.Division == division)
                        .Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode)
                        .FirstOrDefault();

                if (localization == null)
                {
                    // The new row links to the language found above and to the product found by
                    // code and division. Either is null when no match exists.
                    localization = new SalesLeadProductLocalization
                    {
                        Description = description,
                        Language = language,
                        LocalizedEntity = FindByCodeAndDivision(code, division)
                    };

                    return da.Save(localization);
                }

                // An existing localization takes the incoming description before it is saved.
                localization.Description = description;
                return da.Save(localization);
            }
        }

        public void DeleteFromSync(string code, string division)
        {
            using (var da = Dac.Open())
            {
                // Only the product row is deleted here, and its localization rows are left
                // untouched. A code and division with no product does nothing.
                var entry = FindByCodeAndDivision(code, division);
                if (entry != null)
                    da.Delete(entry);
            }
        }

        public void DeleteLocalizationFromSync(string code, string division, string threeLetterLanguageCode)
        {
            using (var da = Dac.Open())
            {
                var entry = da.Query<SalesLeadProductLocalization>()
                    .Where(x => x.LocalizedEntity.Code == code)
                    .Where(x => x.LocalizedEntity.Division == division)
                    .Where(x => x.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).FirstOrDefault();

                if (entry != null)
                    da.Delete(entry);
            }
        }
    }
}
