/*
 * Maps Month to the Month table, keyed by MonthId, storing only a Code column.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using Entities;

    public class MonthMap : FluentNHibernate.Mapping.ClassMap<Month>
    {
        public MonthMap()
        {
            Table("Month");
            Id(x => x.Id).Column("MonthId");
            Map(x => x.Code);
        }
    }
}
