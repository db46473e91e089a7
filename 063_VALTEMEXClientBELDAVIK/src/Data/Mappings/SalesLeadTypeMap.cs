/*
 * Maps sales lead types to the SalesLeadType table, each with a code and a Custom column, and
 * SalesLeadMap loads these eagerly with each lead.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadTypeMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.SalesLeadType>
    {
        public SalesLeadTypeMap()
        {
            this.Table("SalesLeadType");
            this.Id(x => x.Id).Column("SalesLeadTypeId");
            this.Map(x => x.Code);
            this.Map(x => x.Custom);
        }
    }
}
