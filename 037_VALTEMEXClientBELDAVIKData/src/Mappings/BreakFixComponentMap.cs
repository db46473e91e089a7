/*
 * Maps break-fix component codes to EVNOVIK_BreakFixComponent; descriptions come from localization
 * rows that reference this table by BreakFixComponentID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="BreakFixComponent"/>
    /// </summary>
    public class BreakFixComponentMap : ClassMap<BreakFixComponent>
    {
        public BreakFixComponentMap()
        {
            Table("EVNOVIK_BreakFixComponent");
            Id(x=>x.Id).Column("BreakFixComponentID");
            Map(x => x.Code);
        }
    }
}
