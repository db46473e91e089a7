/*
 * Maps DataUpdateTracking rows. Each row pairs a data type and sequence number with flags, an
 * optional territory and an optional service tool.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class DataUpdateTrackingMap : ClassMap<DataUpdateTracking>
    {
        public DataUpdateTrackingMap()
        {
            Id(x => x.Id).Column("DataUpdateTrackingID");
            Map(x => x.DataType);
            Map(x => x.SequenceNumber);
            Map(x => x.Disabled);
            // ServiceProviderId is a plain column value, not a reference, so no ServiceProvider
            // entity is loaded with it.
            Map(x => x.ServiceProviderId);
            References(x => x.Territory).Column("TerritoryID");
            References(x => x.ServiceTool).Column("ServiceToolID");
            Map(x => x.BulkLoaded);
        }
    }
}
