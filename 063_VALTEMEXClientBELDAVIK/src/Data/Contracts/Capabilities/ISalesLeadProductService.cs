/*
 * Declares sales lead product lookups on top of IReadOnlyEntityManager, where a product is keyed
 * by code plus division. Sync writes upsert or delete products and their localizations.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ISalesLeadProductService : IReadOnlyEntityManager<ISalesLeadProduct>
    {
        ISalesLeadProduct FindByCodeAndDivision(string code, string division);

        IEnumerable<ISalesLeadProduct> FindByDivisionAndLanguage(string division, string threeLetterLanguageCode);

        long AddUpdateFromSync(string code, string division);

        /// <summary>
        /// A localization is keyed by code, division and three-letter language code, with
        /// description as the stored text.
        /// </summary>
        long AddUpdateLocalizationFromSync(string code, string division, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code, string division);

        void DeleteLocalizationFromSync(string code, string division, string threeLetterLanguageCode);
    }
}
