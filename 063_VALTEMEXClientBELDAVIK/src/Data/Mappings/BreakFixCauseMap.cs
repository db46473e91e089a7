using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Maps break-fix causes to EVNOVIK_BreakFixCause; Code uses the column of the same name.
    /// </summary>
    public class BreakFixCauseMap : ClassMap<BreakFixCause>
    {
        public BreakFixCauseMap()
        {
            Table("EVNOVIK_BreakFixCause");
            Id(x => x.Id).Column("BreakFixCauseID");
            Map(x => x.Code);
        }
    }
}
