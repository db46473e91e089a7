/*
 * Maps SparePart to EVNOVIK_SparePart and ties it to two child collections keyed by SparePartID,
 * one of them being the localizations mapped in SparePartLocalizationMap.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
 
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SparePartMap : ClassMap<SparePart>
    {
        public SparePartMap()
        {
            //Configuring Spare table
            Table("EVNOVIK_SparePart");
            Id(x => x.Id).Column("SparePartID");
            Map(x => x.PartNumber);
            Map(x => x.UnitOfMeasure).Column("UoM");
            Map(x => x.RecommendedCarry);
            Map(x => x.Quantity);
            Map(x => x.IsSerialized);
            Map(x => x.IsNLag);

            //Configuring one to many - Spare Part localization
            HasMany(x => x.Localizations)
                .KeyColumn("SparePartID")
                .LazyLoad();

            // Unlike Localizations above, this collection has no LazyLoad call, so it takes the
            // mapping's default loading.
            HasMany(x => x.SerialNumbers)
                .KeyColumn("SparePartID");
        }
    }
}
