/*
 * Reads item categories and fills each one's Description from its localization rows for a
 * requested three-letter language code, and adds, updates or removes categories and their
 * localizations. Each method opens its own session from the shared data access component and
 * disposes it before returning, so no session state carries from one call to the next. Adds and
 * updates go through named stored commands that return a long scalar, while reads and deletes use
 * the session's query, read and delete operations. Deleting a category removes its localization
 * rows first and the category after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class ItemCategoryService : IItemCategoryService
    {
        /// <summary>
        /// Source of sessions, kept for the service's lifetime; every method opens a fresh session
        /// from it rather than holding one.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public ItemCategoryService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region IItemCategoryService Members

        public IList<IItemCategory> GetAllItemCategories(string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // Loads every category into memory first, then runs one localization query per
                // category, so 5 categories cost 6 queries in all.
                var itemCategories = session.Query<ItemCategory>().ToList();
                foreach (var itemCategory in itemCategories)
                {
                    // Description is set on the loaded entity, which is the same object returned
                    // below; how the language is chosen from the localization list is left to
                    // Utility.GetLocalizedDescription.
                    itemCategory.Description = Utility.GetLocalizedDescription(session.Query<ItemCategoryLocalization>().Where(x => x.ItemCategory.Id == itemCategory.Id).ToList().Cast<ILocalization>().ToList(),
                        threeLetterLanguageCode);
                }
                // Only casts to the interface type; the list holds the same objects whose
                // Description was filled in the loop.
                return itemCategories.ToList().Cast<IItemCategory>().ToList();
            }
        }

        public IItemCategory GetItemCategory(Identifier<IItemCategory> id, string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // Reads by the wrapped Id, then fills Description the same way
                // GetAllItemCategories does.
                var itemCategory = session.Read<ItemCategory>(id.Id);
                itemCategory.Description = Utility.GetLocalizedDescription(
                                session.Query<ItemCategoryLocalization>().Where(x => x.ItemCategory.Id == itemCategory.Id).ToList().Cast<ILocalization>().ToList(),
                                threeLetterLanguageCode);
                return itemCategory;
            }
        }

        public long AddUpdateItemCategoryDownload(string code, bool isPostPaid)
        {
            using (var session = _dac.Open())
            {
                // Parameter names are bound by name to the stored command's inputs, so renaming
                // one here must match the command.
                var paramList = new List<IParameter>
                    {
                        session.GetParameter("Code", code),
                        session.GetParameter("IsPostPaid", isPostPaid)
                    };
                return session.ExecuteScalar<long>("AddUpdateItemCategoryDownload", paramList, true);
            }
        }

        /// <summary>
        /// The tuple is read by position: Item1 is the language code, Item2 the description and
        /// Item3 the category code.
        /// </summary>
        public long AddUpdateItemCategoryLocalizationDownload(Tuple<string, string, string> download)
        {
            using (var session = _dac.Open())
            {
                var paramList = new List<IParameter>
                    {
                        session.GetParameter("ThreeLetterLanguageCode", download.Item1),
                        session.GetParameter("Description", download.Item2),
                        session.GetParameter("ItemCategoryCode", download.Item3)
                    };
                return session.ExecuteScalar<long>("AddUpdateItemCategoryLocalizationDownload", paramList, true);
            }
        }

        public IItemCategory GetItemCategoryByCode(string code, string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // FirstOrDefault takes the first match if several categories share a code; when
                // none matches, null is returned and no localization query runs.
                var itemCategory = session.Query<ItemCategory>().FirstOrDefault(x => x.Code == code);
                if (itemCategory != null)
                {
                    itemCategory.Description = Utility.GetLocalizedDescription(
                                session.Query<ItemCategoryLocalization>().Where(x => x.ItemCategory.Id == itemCategory.Id).ToList().Cast<ILocalization>().ToList(),
                                threeLetterLanguageCode);
                }
                return itemCategory;
            }
        }

        public void DeleteItemCategory(string code)
        {
            using (var session = _dac.Open())
            {
                // SingleOrDefault throws if more than one category has this code; when none
                // matches, nothing is deleted.
                var itemCategory = session.Query<ItemCategory>().Where(m => m.Code == code).SingleOrDefault();
                if (itemCategory != null)
                {
                    // Localizations referencing the category are removed before the category, so
                    // none is left pointing at a deleted row.
                    foreach (var itemCategoryLoalization in session.Query<ItemCategoryLocalization>().Where(l => l.ItemCategory.Id == itemCategory.Id))
                    {
                        session.Delete(itemCategoryLoalization);
                    }
                    session.Delete(itemCategory);
                }
            }
        }

        public void DeleteItemCategoryLocalization(string code, string threeLetterLanguageCode)
        {
            using (var session = _dac.Open())
            {
                // Matches on category code and language code through the related entities; more
                // than one match throws, and no match leaves the data unchanged.
                var itemCategoryLoalization = session.Query<ItemCategoryLocalization>().Where(m => m.ItemCategory.Code == code && m.Language.ThreeLetterLanguageCode == threeLetterLanguageCode).SingleOrDefault();
                if (itemCategoryLoalization != null)
                {
                    session.Delete(itemCategoryLoalization);
                }
            }
        }
        #endregion
    }
}
