/*
 * Declares month operations: fetching by typed id, listing by three-letter language code, and
 * sync-driven add/update and delete of a month by code and of its localization by code plus
 * language code.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IMonthProcess
    {
        IMonth GetById(Identifier<IMonth> id);
        IEnumerable<IMonth> GetByLanguage(string threeLetterLanguageCode);
        long AddUpdateFromSync(string code);
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);
        void DeleteFromSync(string code);
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}
