using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    ///  Interface for ItemCategory representation processes
    /// </summary>
    public interface IItemCategoryProcess
    {
        /// <summary>
        /// Gets all the ItemCategorys
        /// </summary>
        /// <returns>A list of ItemCategorys</returns>
        IList<IItemCategory> GetAllItemCategories(string threeLetterLanguageCode);

        /// <summary>
        /// Gets an ItemCategory that has the given id.
        /// </summary>
        /// <param name="id">The id to filter on.</param>
        /// <param name="threeLetterLanguageCode">The desired language.</param>
        /// <returns>The ItemCategory that has the given id.</returns>
        IItemCategory GetItemCategory(Identifier<IItemCategory> id, string threeLetterLanguageCode);

        /// <summary>
        /// Add or update an item category from the download file.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="isPostPaid"></param>
        /// <returns></returns>
        long AddUpdateItemCategoryDownload(string code, bool isPostPaid);

        /// <summary>
        /// Add or update an item category localization from the download file.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateItemCategoryLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets an ItemCategory that has the given code.
        /// </summary>
        /// <param name="code">The code to filter on.</param>
        /// <param name="threeLetterLanguageCode">The desired language.</param>
        /// <returns>The ItemCategory that has the given code.</returns>
        IItemCategory GetItemCategoryByCode(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the specified ItemCategory
        /// </summary>
        /// <param name="code">The code of the ItemCategory to delete</param>
        void DeleteItemCategory(string code);

        /// <summary>
        /// Deletes the specified ItemCategory Localization
        /// </summary>
        /// <param name="code">The code of the ItemCategory to delete</param>
        /// <param name="threeLetterLanguageCode">The desired language.</param>
        void DeleteItemCategoryLocalization(string code, string threeLetterLanguageCode);

    }
}
