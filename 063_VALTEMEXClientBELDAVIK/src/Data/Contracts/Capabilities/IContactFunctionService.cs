/*
 * Contact functions form a lookup table keyed by code with per-language descriptions. The
 * interface extends IReadOnlyEntityManager<IContactFunction>, so implementers also supply its
 * members. Sync calls add, update or delete an entry by code, or a localization by the code and
 * language pair.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IContactFunctionService : IReadOnlyEntityManager<IContactFunction>
    {
        IContactFunction FindByCode(string code);

        IEnumerable<IContactFunction> FindByLanguage(string threeLetterLanguageCode);

        long AddUpdateFromSync(string code);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
