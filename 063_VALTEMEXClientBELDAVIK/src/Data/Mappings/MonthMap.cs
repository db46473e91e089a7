/*
 * Maps Month to the Month table, keyed by MonthId, with one Code column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class MonthMap : ClassMap<Month>
    {
        public MonthMap()
        {
            Table("Month");
            Id(x => x.Id).Column("MonthId");
            Map(x => x.Code);
        }
    }
}
