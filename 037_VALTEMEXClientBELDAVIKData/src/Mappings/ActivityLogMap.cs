/*
 * Maps ActivityLog entries: each row has a many-to-one link to a ServiceTool through
 * ServiceToolID, plus message, area, timestamp and error-flag columns.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using FluentNHibernate.Mapping;
    using Entities;

    public class ActivityLogMap : ClassMap<ActivityLog>
    {
        public ActivityLogMap()
        {
            // No Table call is made, so the table name follows the default convention.
            this.Id(x => x.Id).Column("ActivityLogID");
            this.References(x => x.ServiceTool, "ServiceToolID");
            this.Map(x => x.Message);
            this.Map(x => x.AreaOccurred);
            this.Map(x => x.TimeStamp);
            this.Map(x => x.IsError);
        }
    }
}
