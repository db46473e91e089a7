/*
 * Maps spare parts orders to EVNOVIK_SparePartsOrder. Customer address fields and status flags sit
 * in the order row, while ship-to type, shipping method and order status are foreign keys. The
 * order owns its spare part lines.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SparePartsOrderMap : ClassMap<SparePartsOrder>
    {
        // constructors
        public SparePartsOrderMap()
        {
            Table("EVNOVIK_SparePartsOrder");

            Id(x => x.Id).Column("SparePartsOrderID");

            Map(x => x.AssigmentId).Column("AssignmentNumber");

            References(x => x.ShipPartsTo)
                .Column("ShipToTypeId");

            References(x => x.ShippingMethod)
                .Column("ShippingMethodId");

            Map(x => x.AttentionTo);

            Map(x => x.CustomerLocationNumber);

            Map(x => x.CreatedDate);

            References(x => x.OrderStatus)
                .Column("OrderStatusId");

            Map(x => x.CustomerName);
            Map(x => x.CustomerAddress);
            Map(x => x.CustomerCity);
            Map(x => x.CustomerState);
            Map(x => x.CustomerPostalCode);
            Map(x => x.CustomerCountry);

            Map(x => x.IsCancelled);

            Map(x => x.IsMatched);

            Map(x => x.Syncing);

            // Inverse makes each spare part's own reference write SparePartOrderId.
            // AllDeleteOrphan saves and deletes parts along with the order and deletes any part
            // removed from the collection. Parts are loaded together with the order.
            HasMany(x => x.SpareParts)
                .KeyColumn("SparePartOrderId")
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .Not.KeyNullable()
                .Not.LazyLoad();

            // AssignmentNumber is also mapped by AssigmentId, so ReadOnly leaves that property as
            // the column's only writer. The join matches CSAAssignmentIdentifier rather than the
            // assignment's key.
            References(x => x.Assignment)
                .Column("AssignmentNumber")
                .PropertyRef(y => y.CSAAssignmentIdentifier)
                .ReadOnly();
        }
    }
}
