/*
 * Declares sales lead product operations, where a product is keyed by code and division: fetching
 * by typed id, listing by division and three-letter language, and sync-driven add/update and
 * delete of products and their localizations.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ISalesLeadProductProcess
    {
        ISalesLeadProduct GetById(Identifier<ISalesLeadProduct> id);
        IEnumerable<ISalesLeadProduct> GetByDivisionAndLanguage(string division, string threeLetterLanguageCode);
        long AddUpdateFromSync(string code, string division);
        long AddUpdateLocalizationFromSync(string code, string division, string description, string threeLetterLanguageCode);
        void DeleteFromSync(string code, string division);
        void DeleteLocalizationFromSync(string code, string division, string threeLetterLanguageCode);
    }
}
