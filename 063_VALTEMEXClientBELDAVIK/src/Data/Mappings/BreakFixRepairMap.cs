using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Maps break-fix repairs; translations live in EVNOVIK_BreakFixRepairLocalization, keyed by
    /// BreakFixRepairID.
    /// </summary>
    public class BreakFixRepairMap : ClassMap<BreakFixRepair>
    {
        public BreakFixRepairMap()
        {
            Table("EVNOVIK_BreakFixRepair");
            Id(x => x.Id).Column("BreakFixRepairID");
            Map(x => x.Code);
        }
    }
}
