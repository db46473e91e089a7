/*
 * Maps ItemCategory to EVNOVIK_ItemCategory, keyed by ItemCategoryID, with Code and the IsPostPaid
 * flag in same-named columns; localized text lives in ItemCategoryLocalization.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ItemCategoryMap : ClassMap<ItemCategory>
    {
        // constructors
        public ItemCategoryMap()
        {
            Table("EVNOVIK_ItemCategory");

            Id(x => x.Id).Column("ItemCategoryID");

            Map(x => x.Code);
            Map(x => x.IsPostPaid);
        }
    }
}
