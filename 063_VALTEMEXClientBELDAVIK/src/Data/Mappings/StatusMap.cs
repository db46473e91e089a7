/*
 * Maps Status with no Table call, so its table name comes from the naming convention, and Name
 * reads the StatusName column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class StatusMap : ClassMap<Status>
    {
        public StatusMap()
        {
            //Configuring Status table
            Id(x => x.Id).Column("StatusID");
            Map(x => x.Name).Column("StatusName");
        }
    }
}
