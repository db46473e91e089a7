/*
 * Maps a contract service object row and its link to the owning service sub-type.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractServiceIObjectMap : ClassMap<ContractServiceIObject>
    {
        public ContractServiceIObjectMap()
        {
            Table("EVNOVIK_ContractServiceIObject");
            Id(x => x.Id).Column("ServiceIObjectId");
            Map(x => x.InsuranceIndicator);
            Map(x => x.SerialNumber);
            Map(x => x.iObjectId);
            Map(x => x.LineItemId);
            // Laziness.False loads the sub-type itself rather than a proxy; SSTId is also the key
            // of the sub-type's IObjects collection.
            References(x => x.ServiceSubType).Column("SSTId").LazyLoad(FluentNHibernate.Mapping.Laziness.False);
        }
    }
}
