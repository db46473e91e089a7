/*
 * Declares month lookups on top of IReadOnlyEntityManager, by code or by three-letter language
 * code. Sync writes upsert or delete a month by code, and its localization by code and
 * three-letter code.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IMonthService : VALTEMEX.Core.IReadOnlyEntityManager<IMonth>
    {
        IMonth FindByCode(string code);

        IEnumerable<IMonth> FindByLanguage(string threeLetterLanguageCode);

        long AddUpdateFromSync(string code);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
