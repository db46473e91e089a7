/*
 * Maps SparePartsOrder to EVNOVIK_SparePartsOrder, with customer columns, many-to-one links for
 * ship-to type, shipping method and status, a detail collection and a read-only assignment view.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class SparePartsOrderMap : ClassMap<SparePartsOrder>
	{
        public SparePartsOrderMap()
		{
            Table("EVNOVIK_SparePartsOrder");

			Id(x => x.Id).Column("SparePartsOrderID");
            // AssignmentNumber is also used by the read-only Assignment reference below, so only
            // AssigmentId writes it.
            Map(x => x.AssigmentId).Column("AssignmentNumber");
            References(x => x.ShipPartsTo).Column("ShipToTypeId");
            References(x => x.ShippingMethod).Column("ShippingMethodId");
            Map(x => x.AttentionTo);
            Map(x => x.CustomerLocationNumber);
            Map(x => x.CreatedDate);
            References(x => x.OrderStatus).Column("OrderStatusId");
            Map(x => x.CustomerName);
            Map(x => x.CustomerAddress);
            Map(x => x.CustomerCity);
            Map(x => x.CustomerState);
            Map(x => x.CustomerPostalCode);
            Map(x => x.CustomerCountry);
            Map(x => x.IsCancelled);
            Map(x => x.IsMatched);
            Map(x => x.Syncing);            

			// Inverse means each detail's SparePartOrderId key is set from the detail side;
			// details save and delete with the order, removed ones are deleted, and the list loads
			// eagerly.
			HasMany<SparePartOrderDetail>(x => x.SpareParts)
				.Inverse()
				.KeyColumn("SparePartOrderId")
				.Cascade.AllDeleteOrphan()
				.Not.KeyNullable()
				.Not.LazyLoad();

            // Joins on CSAAssignmentIdentifier, not the assignment's Id.
            References(x => x.Assignment).Column("AssignmentNumber").PropertyRef(m => m.CSAAssignmentIdentifier).ReadOnly();

		}
	}
}
