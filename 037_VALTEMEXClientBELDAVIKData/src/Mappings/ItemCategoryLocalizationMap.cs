/*
 * Maps per-language ItemCategory descriptions to EVNOVIK_ItemCategoryLocalization. Each row holds
 * Description text and links by foreign key to a Language through LanguageID and to an
 * ItemCategory through ItemCategoryID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ItemCategoryLocalizationMap : ClassMap<ItemCategoryLocalization>
    {
        // constructors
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
