/*
 * Maps a contract's service plan to EVNOVIK_ContractServicePlan and links it to its parent
 * contract and to the target date and SST rows it owns.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractServicePlanMap : ClassMap<ContractServicePlan>
    {
        public ContractServicePlanMap()
        {
            Table("EVNOVIK_ContractServicePlan");
            Id(x => x.Id).Column("ServicePlanId");
            Map(x => x.Frequency);
            Map(x => x.LineItemId);
            // The parent contract is loaded eagerly with the plan instead of as a proxy.
            References(x => x.Contract).Column("ContractId").LazyLoad(FluentNHibernate.Mapping.Laziness.False);
            // With Inverse, each date's own ServicePlan reference writes the key, and
            // AllDeleteOrphan deletes any date removed from the collection.
            HasMany(x => x.Dates).Inverse().KeyColumn("ServicePlanId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
            HasMany(x => x.SSTs).Inverse().KeyColumn("ServicePlanId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }
}
