/*
 * Declares month lookups by id or by three-letter language code. It also declares sync-side add,
 * update and delete of months by code, and of their localizations by code plus language; both
 * AddUpdate methods return a long.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;


namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IMonthProcess
   {
      #region Month Table

      IMonth GetById(Identifier<IMonth> id);

      IEnumerable<IMonth> GetByLanguage(string threeLetterLanguageCode);

      long AddUpdateFromSync(string code);

      long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

      void DeleteFromSync(string code);

      void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);

      #endregion
   }
}
