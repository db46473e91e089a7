/*
 * Maps one spare part line of a spare part order, with its quantity, completion state and the
 * tracking numbers recorded for it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SparePartOrderDetailMap : ClassMap<SparePartOrderDetail>
    {
        public SparePartOrderDetailMap()
        {
            Table("EVNOVIK_SparePartOrder_SparePart");
            Id(x => x.Id).Column("OrderDetailsId");

            Map(x => x.Quantity);
            References(x => x.Order).Column("SparePartOrderId");
            References(x => x.SparePart).Column("SparePartId");
            Map(x => x.PartOrderId);
            Map(x => x.SSTCode);
            Map(x => x.IsCompleted);
            Map(x => x.CompletionDate);

            // Inverse over a plain OrderDetailsId property, so code must set that id on each
            // tracking row. Rows cascade and load with the detail.
            HasMany(it => it.TrackingNumbers).Inverse().KeyColumn("OrderDetailsId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }
}
