/*
 * Contract change types use the same member set as the contact function and priority interfaces:
 * find by code or language, sync add-or-update returning long, and sync deletes keyed by code or
 * by code plus language, plus the inherited IReadOnlyEntityManager members.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IContractChangeTypeService : IReadOnlyEntityManager<IContractChangeType>
    {
        IContractChangeType FindByCode(string code);

        IEnumerable<IContractChangeType> FindByLanguage(string threeLetterLanguageCode);

        long AddUpdateFromSync(string code);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
