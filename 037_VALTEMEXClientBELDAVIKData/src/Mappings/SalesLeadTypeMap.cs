/*
 * Maps a sales lead type lookup with a code and a Custom column; SalesLeadMap loads it eagerly
 * with every lead.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadTypeMap : ClassMap<SalesLeadType>
    {
        public SalesLeadTypeMap()
        {
            Table("SalesLeadType");

            Id(x => x.Id).Column("SalesLeadTypeId");

            Map(x => x.Code);
            Map(x => x.Custom);
        }
    }
}
