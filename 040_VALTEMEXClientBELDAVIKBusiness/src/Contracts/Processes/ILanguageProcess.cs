/*
 * Declares lookups and maintenance of languages, which can be found by identifier, three-letter
 * code or two-letter code but are deleted by three-letter code only.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface ILanguageProcess
   {
      #region Language Table

      IList<ILanguage> GetAllLanguages();

      ILanguage GetLanguage(Identifier<ILanguage> id);

      /// <summary>
      /// The downloaded language arrives as a tuple of three strings.
      /// </summary>
      long AddUpdateLanguageDownload(Tuple<string, string, string> download);

      ILanguage GetLanguageByThreeLetterLanguageCode(string threeLetterLanguageCode);

      ILanguage GetLanguageByTwoLetterLanguageCode(string twoLetterLanguageCode);

      void DeleteLanguage(string threeLetterLanguageCode);

      #endregion
   }
}
