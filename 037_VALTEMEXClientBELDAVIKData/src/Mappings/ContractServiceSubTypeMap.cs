/*
 * Maps a contract service sub-type with its service plan and its object rows.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractServiceSubTypeMap : ClassMap<ContractServiceSubType>
    {
        public ContractServiceSubTypeMap()
        {
            Table("EVNOVIK_ContractServiceSubType");
            Id(x => x.Id).Column("SSTId");
            Map(x => x.SSTCode);
            Map(x => x.Description);
            Map(x => x.ItemCategory);
            References(x => x.ServicePlan).Column("ServicePlanId").LazyLoad(FluentNHibernate.Mapping.Laziness.False);
            // Inverse, so each object's ServiceSubType reference sets SSTId; orphans are deleted,
            // and the objects load eagerly with the sub-type.
            HasMany(x => x.IObjects).Inverse().KeyColumn("SSTId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }
}
