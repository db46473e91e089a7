/*
 * Maps break-fix component codes to EVNOVIK_BreakFixComponent, whose BreakFixComponentID key is
 * the one the component localization rows reference.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class BreakFixComponentMap : ClassMap<BreakFixComponent>
    {
        public BreakFixComponentMap()
        {
            Table("EVNOVIK_BreakFixComponent");
            Id(x => x.Id).Column("BreakFixComponentID");
            Map(x => x.Code);
        }
    }
}
