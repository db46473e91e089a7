/*
 * Maps ServiceSubType to EVNOVIK_ServiceSubType with a code, a sort order and several option
 * flags.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceSubTypeMap : ClassMap<ServiceSubType>
    {
        public ServiceSubTypeMap()
        {
            Table("EVNOVIK_ServiceSubType");

            Id(x => x.Id).Column("ServiceSubTypeID");
            Map(x => x.Code);
            Map(x => x.BreakFixEnabled);
            // The backticks make NHibernate quote the column name, which is needed because Order
            // is a reserved SQL word.
            Map(x => x.Order).Column("`Order`");
            Map(x => x.Hourly);
            Map(x => x.CanBeAddedToPostPaid);
        }
    }
}
