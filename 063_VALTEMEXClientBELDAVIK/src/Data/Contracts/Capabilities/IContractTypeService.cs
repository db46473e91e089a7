/*
 * Contract types are a code-keyed lookup table with per-language descriptions. The interface
 * extends IReadOnlyEntityManager<IContractType>, with find by code or language and sync writes or
 * deletes by code or by code and language.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IContractTypeService : IReadOnlyEntityManager<IContractType>
    {
        IContractType FindByCode(string code);

        IEnumerable<IContractType> FindByLanguage(string threeLetterLanguageCode);

        long AddUpdateFromSync(string code);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
