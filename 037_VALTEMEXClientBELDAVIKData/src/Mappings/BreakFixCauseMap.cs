/*
 * Maps break-fix cause codes to EVNOVIK_BreakFixCause; descriptions come from localization rows
 * that reference this table by BreakFixCauseID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="BreakFixCause"/>
    /// </summary>
    public class BreakFixCauseMap : ClassMap<BreakFixCause>
    {
        public BreakFixCauseMap()
        {
            Table("EVNOVIK_BreakFixCause");
            Id(x=>x.Id).Column("BreakFixCauseID");
            Map(x => x.Code);
        }
    }
}
