/*
 * Maps break-fix repair codes to EVNOVIK_BreakFixRepair; descriptions come from localization rows
 * that reference this table by BreakFixRepairID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="BreakFixRepair"/>
    /// </summary>
    public class BreakFixRepairMap : ClassMap<BreakFixRepair>
    {
        public BreakFixRepairMap()
        {
            Table("EVNOVIK_BreakFixRepair");
            Id(x=>x.Id).Column("BreakFixRepairID");
            Map(x => x.Code);
        }
    }
}
