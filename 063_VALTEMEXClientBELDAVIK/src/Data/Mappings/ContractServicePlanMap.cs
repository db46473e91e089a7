/*
 * Maps one service plan of a contract to EVNOVIK_ContractServicePlan. The parent contract, the
 * plan's Dates and its SSTs all load eagerly together with the plan.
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

            // This reference writes the ContractId column, because ContractMap marks ServicePlans
            // as inverse. Set Contract on a new plan before saving it.
            References(x => x.Contract).Column("ContractId").LazyLoad(FluentNHibernate.Mapping.Laziness.False);
            // Because these lists are inverse, the child rows write ServicePlanId. An item dropped
            // from Dates or SSTs is deleted from the database.
            HasMany(x => x.Dates).Inverse().KeyColumn("ServicePlanId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
            HasMany(x => x.SSTs).Inverse().KeyColumn("ServicePlanId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();

        }
    }
}
