using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Maps a single target date of a service plan to EVNOVIK_ContractTargetDate; each row belongs to
    /// one service plan.
    /// </summary>
    public class ContractTargetDateMap : ClassMap<ContractTargetDate>
    {
        public ContractTargetDateMap()
        {
            Table("EVNOVIK_ContractTargetDate");
            Id(x => x.Id).Column("TargetDateId");
            Map(x => x.TargetDate).Column("Date");
            // This side owns the ServicePlanId foreign key, because the plan's Dates collection is
            // mapped as inverse.
            References(x => x.ServicePlan).Column("ServicePlanId");
        }
    }
}
