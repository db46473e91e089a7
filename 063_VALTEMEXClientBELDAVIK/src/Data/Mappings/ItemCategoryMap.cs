/*
 * Maps item categories to EVNOVIK_ItemCategory, keyed by ItemCategoryID, with Code and IsPostPaid
 * read from columns named after their properties.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ItemCategoryMap : ClassMap<ItemCategory>
    {
        public ItemCategoryMap()
        {
            Table("EVNOVIK_ItemCategory");
            Id(x => x.Id).Column("ItemCategoryID");
            Map(x => x.Code);
            Map(x => x.IsPostPaid);
        }
    }
}
