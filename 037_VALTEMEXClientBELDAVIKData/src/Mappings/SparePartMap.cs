/*
 * Maps SparePart to EVNOVIK_SparePart with its part number, unit of measure, quantities and flags,
 * plus two one-to-many collections keyed by SparePartID.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SparePartMap : ClassMap<SparePart>
    {
        public SparePartMap()
        {
            Table("EVNOVIK_SparePart");

            Id(x => x.Id).Column("SparePartID");
            Map(x => x.PartNumber);
            Map(y => y.UnitOfMeasure).Column("UoM");
            Map(y => y.RecommendedCarry);
            Map(y => y.Quantity);
            Map(y => y.IsSerialized);
            Map(x => x.IsNLag);
            
            // LazyLoad delays loading localizations until the collection is first used;
            // SerialNumbers has no explicit setting and keeps the default.
            HasMany(x => x.Localizations).KeyColumn("SparePartID").LazyLoad();
            HasMany(x => x.SerialNumbers).KeyColumn("SparePartID");
        }
    }
}
