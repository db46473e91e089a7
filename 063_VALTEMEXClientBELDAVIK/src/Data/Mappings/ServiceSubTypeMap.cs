/*
 * Maps ServiceSubType to the EVNOVIK_ServiceSubType table, and properties given no column name use
 * their own names as columns.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceSubTypeMap : ClassMap<ServiceSubType>
    {
        public ServiceSubTypeMap()
        {
            //Configuring Service subType table
            Table("EVNOVIK_ServiceSubType");
            Id(x => x.Id).Column("ServiceSubTypeID");
            Map(x => x.Code);
            Map(x => x.BreakFixEnabled);
            // The backticks make NHibernate quote the column name, since Order is a reserved SQL
            // word.
            Map(x => x.Order).Column("`Order`");
            Map(x => x.Hourly);
            Map(x => x.CanBeAddedToPostPaid);
        }
    }
}
