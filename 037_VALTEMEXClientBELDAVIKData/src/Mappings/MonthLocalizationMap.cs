/*
 * Maps MonthLocalization rows, each holding one Description for a Month in one Language, joined
 * through the MonthId and LanguageId foreign keys.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using Entities;

    public class MonthLocalizationMap : FluentNHibernate.Mapping.ClassMap<MonthLocalization>
    {
        public MonthLocalizationMap()
        {
            Table("MonthLocalization");
            Id(x => x.Id).Column("MonthLocalizationId");
            References(x => x.LocalizedEntity).Column("MonthId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
