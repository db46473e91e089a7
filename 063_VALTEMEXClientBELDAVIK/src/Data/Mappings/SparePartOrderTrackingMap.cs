/*
 * Maps SparePartOrderTracking to EVNOVIK_SparePartOrder_TrackingInfo, keyed by TrackingOrderId.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class SparePartOrderTrackingMap : ClassMap<SparePartOrderTracking>
	{
        public SparePartOrderTrackingMap()
		{
            Table("EVNOVIK_SparePartOrder_TrackingInfo");

			Id(x => x.Id).Column("TrackingOrderId");
			Map(x => x.TrackingNumber);
			// OrderDetailsId is a plain value rather than a reference, so no order detail entity
			// is loaded through it.
			Map(x => x.OrderDetailsId).Column("OrderDetailsId");            
		}
	}
}
