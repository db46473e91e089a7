/*
 * Declares sales lead type lookups on top of IReadOnlyEntityManager, by code or by language. It
 * also declares sync writes for types and their localizations.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ISalesLeadTypeService : VALTEMEX.Core.IReadOnlyEntityManager<ISalesLeadType>
    {
        ISalesLeadType FindByCode(string code);

        IEnumerable<ISalesLeadType> FindByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Unlike the month and service type services, this sync upsert also takes a custom flag.
        /// </summary>
        long AddUpdateFromSync(string code, bool custom);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
