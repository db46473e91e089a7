/*
 * Maps a tracking number for a spare part order detail line to
 * EVNOVIK_SparePartOrder_TrackingInfo.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SparePartOrderTrackingMap : ClassMap<SparePartOrderTracking>
    {
        public SparePartOrderTrackingMap()
        {
            Table("EVNOVIK_SparePartOrder_TrackingInfo");
            
            Id(x => x.Id).Column("TrackingOrderId");

            Map(x => x.TrackingNumber);
            // This is a raw id, not a reference. The detail's inverse collection never writes it,
            // so it must equal the owning detail's Id.
            Map(x => x.OrderDetailsId).Column("OrderDetailsId");
        }
    }
}
