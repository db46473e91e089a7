/*
 * Maps a sales lead service type to the SalesLeadServiceType table as a lookup row that holds only
 * an id and a code.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadServiceTypeMap : ClassMap<SalesLeadServiceType>
    {
        public SalesLeadServiceTypeMap()
        {
            Table("SalesLeadServiceType");

            Id(x => x.Id).Column("SalesLeadServiceTypeId");

            Map(x => x.Code);
        }
    }
}
