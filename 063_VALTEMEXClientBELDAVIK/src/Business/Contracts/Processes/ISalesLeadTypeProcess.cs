/*
 * Declares sales lead type operations: fetching by typed id, listing by language with a
 * getCustomTypes flag, sync add/update of a type by code with a custom flag, and sync delete of
 * types and their localizations.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ISalesLeadTypeProcess
    {
        ISalesLeadType GetById(Identifier<ISalesLeadType> id);
        IEnumerable<ISalesLeadType> GetByLanguage(string threeLetterLanguageCode, bool getCustomTypes);
        long AddUpdateFromSync(string code, bool custom);
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);
        void DeleteFromSync(string code);
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
