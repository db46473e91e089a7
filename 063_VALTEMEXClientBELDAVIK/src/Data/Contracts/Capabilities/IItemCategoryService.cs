/*
 * Item categories are read per language: all, by typed identifier or by code. Downloads write
 * categories and their localizations separately, and deletes use a code or a code plus language.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IItemCategoryService
    {
        IList<IItemCategory> GetAllItemCategories(string threeLetterLanguageCode);

        IItemCategory GetItemCategory(Identifier<IItemCategory> id, string threeLetterLanguageCode);

        /// <summary>
        /// Takes a bool post-paid flag alongside the code, unlike the code-only type downloads.
        /// </summary>
        long AddUpdateItemCategoryDownload(string code, bool isPostPaid);

        long AddUpdateItemCategoryLocalizationDownload(Tuple<string, string, string> download);

        IItemCategory GetItemCategoryByCode(string code, string threeLetterLanguageCode);

        void DeleteItemCategory(string code);

        void DeleteItemCategoryLocalization(string code, string threeLetterLanguageCode);
    }
}
