/*
 * Maps per-language month descriptions to the MonthLocalization table, with each row pointing at
 * its localized entity through MonthId and at a language through LanguageId.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class MonthLocalizationMap : ClassMap<MonthLocalization>
    {
        public MonthLocalizationMap()
        {
            Table("MonthLocalization");
            Id(x => x.Id).Column("MonthLocalizationId");
            References(x => x.LocalizedEntity).Column("MonthId");
            // With no Column call, the column name comes from the property name.
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
