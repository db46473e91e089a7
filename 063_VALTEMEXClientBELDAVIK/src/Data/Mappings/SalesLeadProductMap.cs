/*
 * Maps sales lead products to the SalesLeadProduct table as an id with a code and a division, with
 * no references to other entities.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadProductMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.SalesLeadProduct>
    {
        public SalesLeadProductMap()
        {
            this.Table("SalesLeadProduct");
            this.Id(x => x.Id).Column("SalesLeadProductId");
            this.Map(x => x.Code);
            this.Map(x => x.Division);
        }
    }
}
