using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Declares sales lead service type lookups on top of IReadOnlyEntityManager, by code or by
    /// language. Sync writes upsert or delete a type by code, and its localizations by code and
    /// three-letter code.
    /// </summary>
    internal interface ISalesLeadServiceTypeService : VALTEMEX.Core.IReadOnlyEntityManager<ISalesLeadServiceType>
    {
        ISalesLeadServiceType FindByCode(string code);

        IEnumerable<ISalesLeadServiceType> FindByLanguage(string threeLetterLanguageCode);

        long AddUpdateFromSync(string code);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
