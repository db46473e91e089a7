/*
 * Maps sales lead service types to the SalesLeadServiceType table as an id and a code, with no
 * references to other entities.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadServiceTypeMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.SalesLeadServiceType>
    {
        public SalesLeadServiceTypeMap()
        {
            this.Table("SalesLeadServiceType");
            this.Id(x => x.Id).Column("SalesLeadServiceTypeId");
            this.Map(x => x.Code);
        }
    }
}
