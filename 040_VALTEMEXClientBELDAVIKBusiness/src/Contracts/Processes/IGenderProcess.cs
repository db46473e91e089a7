/*
 * Declares gender lookups by id or by three-letter language code. It also declares sync-side add,
 * update and delete of genders by code, and of their localizations by code plus language; both
 * AddUpdate methods return a long.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IGenderProcess
   {
      #region Gender Table

      IGender GetById(Identifier<IGender> id);

      IEnumerable<IGender> GetByLanguage(string threeLetterLanguageCode);

      long AddUpdateFromSync(string code);

      long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

      void DeleteFromSync(string code);

      void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);

      #endregion
   }
}
