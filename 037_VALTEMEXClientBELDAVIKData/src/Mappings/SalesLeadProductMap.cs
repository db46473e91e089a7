/*
 * Maps a sales lead product to the SalesLeadProduct table as a code and a division, with no links
 * to other entities.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadProductMap : ClassMap<SalesLeadProduct>
    {
        public SalesLeadProductMap()
        {
            Table("SalesLeadProduct");

            Id(x => x.Id).Column("SalesLeadProductId");

            Map(x => x.Code);
            Map(x => x.Division);
        }
    }
}
