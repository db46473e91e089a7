/*
 * Tells FluentNHibernate how ActivityLog rows are stored. The key comes from the ActivityLogID
 * column, ServiceTool is loaded through the ServiceToolID foreign key, and the other properties
 * keep their default column names.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ActivityLogMap : ClassMap<ActivityLog>
    {
        public ActivityLogMap()
        {
            Id(x => x.Id).Column("ActivityLogID");
            References(x => x.ServiceTool, "ServiceToolID");
            Map(x => x.Message);
            Map(x => x.AreaOccurred);
            Map(x => x.TimeStamp);
            Map(x => x.IsError);
        }
    }
}
