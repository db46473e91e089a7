namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Item category service interface.
    /// </summary>
    public interface IItemCategoryService
    {
        /// <summary>
        /// Gets the list of item categories.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The language code.</param>
        /// <returns>A list of item categories.</returns>
        IList<IItemCategory> GetAllItemCategories(string threeLetterLanguageCode);

        /// <summary>
        /// Gets a item category by a specified identifier.
        /// </summary>
        /// <param name="id">▶ The item category identifier.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization three letter iso language code.</param>
        /// <returns>▲ The item category.</returns>
        IItemCategory GetItemCategory(Identifier<IItemCategory> id, string threeLetterLanguageCode);

        /// <summary>
        /// Adds or updates a item category from a sync download.
        /// </summary>
        /// <param name="code">▶ The item category code.</param>
        /// <param name="isPostPaid">▶ If it is a postpaid item category</param>
        /// <returns>▲ The item category identifier.</returns>
        long AddUpdateItemCategoryDownload(string code, bool isPostPaid);

        /// <summary>
        /// Adds a update the item category localizations from a sync download.
        /// </summary>
        /// <param name="download">▶ The item category's information.</param>
        /// <returns>▲ The item category identifier.</returns>
        long AddUpdateItemCategoryLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets the item category by code.
        /// </summary>
        /// <param name="code">The item code.</param>
        /// <param name="threeLetterLanguageCode">The language code.</param>
        /// <returns>The item found by code.</returns>
        IItemCategory GetItemCategoryByCode(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes a Item Categories on the local database.
        /// </summary>
        /// <param name="code">The Item Category code.</param>
        void DeleteItemCategory(string code);

        /// <summary>
        /// Deletes the Item Category localization.
        /// </summary>
        /// <param name="code">▶ The Item Category code.</param>
        /// <param name="threeLetterLanguageCode">▶ The three letter language code.</param>
        void DeleteItemCategoryLocalization(string code, string threeLetterLanguageCode);
    }
}
