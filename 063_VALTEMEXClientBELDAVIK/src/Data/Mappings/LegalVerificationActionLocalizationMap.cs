/*
 * Maps LegalVerificationActionLocalization to its same-named table, linking each row to one
 * LegalVerificationAction and one Language through foreign-key columns, plus a Description.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class LegalVerificationActionLocalizationMap : ClassMap<LegalVerificationActionLocalization>
    {
        public LegalVerificationActionLocalizationMap()
        {
            Table("LegalVerificationActionLocalization");
            Id(x => x.Id).Column("LegalVerificationActionLocalizationId");
            // This is a many-to-one link, so the column stores the referenced action's key.
            References(x => x.LegalVerificationAction).Column("LegalVerificationActionId");
            References(x => x.Language).Column("LanguageId");

            Map(x => x.Description);
        }
    }
}
