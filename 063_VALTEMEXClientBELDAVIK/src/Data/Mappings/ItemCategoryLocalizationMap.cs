/*
 * Maps per-language item category descriptions to EVNOVIK_ItemCategoryLocalization; each row holds
 * foreign keys to one Language and one ItemCategory, and Description uses its property name as
 * column name.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ItemCategoryLocalizationMap : ClassMap<ItemCategoryLocalization>
    {
        public ItemCategoryLocalizationMap()
        {
            Table("EVNOVIK_ItemCategoryLocalization");
            Id(x => x.Id).Column("ItemCategoryLocalizationID");
            References(x => x.Language).Column("LanguageID");
            Map(x => x.Description);
            References(x => x.ItemCategory).Column("ItemCategoryID");
        }
    }
}
