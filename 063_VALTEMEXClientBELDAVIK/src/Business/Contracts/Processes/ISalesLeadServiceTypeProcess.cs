/*
 * Declares sales lead service type operations: fetching by typed id, listing by three-letter
 * language code, and sync-driven add/update and delete of a type by code and of its localization
 * by code and language.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ISalesLeadServiceTypeProcess
    {
        ISalesLeadServiceType GetById(Identifier<ISalesLeadServiceType> id);
        IEnumerable<ISalesLeadServiceType> GetByLanguage(string threeLetterLanguageCode);
        long AddUpdateFromSync(string code);
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);
        void DeleteFromSync(string code);
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
