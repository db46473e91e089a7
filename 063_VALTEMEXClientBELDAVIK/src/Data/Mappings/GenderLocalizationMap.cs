/*
 * Maps the description of a gender in one language to the GenderLocalization table, linking it to
 * the gender row and a language row.
 */
using FluentNHibernate.Mapping;
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class GenderLocalizationMap : ClassMap<GenderLocalization>
    {
        public GenderLocalizationMap()
        {
            Table("GenderLocalization");
            Id(x => x.Id).Column("GenderLocalizationId");
            // The GenderId foreign key points back to the Gender table, which stores only the
            // code.
            References(x => x.LocalizedEntity).Column("GenderId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
