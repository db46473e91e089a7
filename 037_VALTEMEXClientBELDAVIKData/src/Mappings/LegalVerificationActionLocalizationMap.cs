/*
 * Maps per-language descriptions of legal verification actions to
 * LegalVerificationActionLocalization; each row references a LegalVerificationAction and a
 * Language through foreign keys, so one action can carry a description in several languages.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="LegalVerificationActionLocalization"/>
    /// </summary>
    public class LegalVerificationActionLocalizationMap : ClassMap<LegalVerificationActionLocalization>
    {
        public LegalVerificationActionLocalizationMap()
        {
            Table("LegalVerificationActionLocalization");
            Id(x => x.Id).Column("LegalVerificationActionLocalizationId");
            References(x => x.LegalVerificationAction).Column("LegalVerificationActionId");
            References(x => x.Language).Column("LanguageId");
            Map(x => x.Description);
        }
    }
}
