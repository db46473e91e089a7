/*
 * Maps DataUpdateTracking rows with FluentNHibernate. There is no Table call, so the table name
 * comes from the naming convention.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class DataUpdateTrackingMap : ClassMap<DataUpdateTracking>
    {
        public DataUpdateTrackingMap()
        {
            //Configuring Data Update Tracking table
            Id(x => x.Id).Column("DataUpdateTrackingID");
            Map(x => x.DataType);
            Map(x => x.SequenceNumber);
            Map(x => x.Disabled);
            Map(x => x.ServiceProviderId);
            // These many-to-one links are stored in the TerritoryID and ServiceToolID foreign key
            // columns.
            References(x => x.Territory).Column("TerritoryID");
            References(x => x.ServiceTool).Column("ServiceToolID");
            Map(x => x.BulkLoaded);
        }
    }
}
