using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for item categories, synced by code with localizations.
   /// </summary>
   public interface IItemCategoryProcess
   {
      #region GET methods

      IList<IItemCategory> GetAllItemCategories(string threeLetterLanguageCode);

      IItemCategory GetItemCategory(Identifier<IItemCategory> id, string threeLetterLanguageCode);

      #endregion GET methods

      #region Download

      /// <summary>
      /// Adds or updates an Item category downloaded from HQ.
      /// </summary>
      /// <param name="code">Item category code to download.</param>
      /// <returns>
      /// Item category downloaded.
      /// </returns>
      long AddUpdateItemCategoryDownload(string code, bool isPostPaid);

      /// <summary>
      /// Adds or updates an Item category localization downloaded from HQ.
      /// </summary>
      /// <param name="download">Item category localization to download.</param>
      /// <returns>
      /// Item category localization downloaded.
      /// </returns>
      long AddUpdateItemCategoryLocalizationDownload(Tuple<string, string, string> download);

      IItemCategory GetItemCategoryByCode(string code, string threeLetterLanguageCode);

      /// <summary>
      /// Synchronization Delete
      /// </summary>
      void DeleteItemCategory(string code);

      /// <summary>
      /// Synchronization Localization Delete
      /// </summary>
      void DeleteItemCategoryLocalization(string code, string threeLetterLanguageCode);

      #endregion Download
   }
}
