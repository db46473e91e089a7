/*
 * Maps per-language descriptions of legal verification action options to
 * LegalVerificationActionOptionLocalization; each row references an option through
 * LegalVerificationActionOptionID and a Language through LanguageId, so one option can be
 * described in several languages.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="LegalVerificationActionOptionLocalization"/>
    /// </summary>
    public class LegalVerificationActionOptionLocalizationMap : ClassMap<LegalVerificationActionOptionLocalization>
    {
        public LegalVerificationActionOptionLocalizationMap()
        {
            Table("LegalVerificationActionOptionLocalization");
            Id(x => x.Id).Column("LegalVerificationActionOptionLocalizationId");
            References(x => x.LegalVerificationActionOption).Column("LegalVerificationActionOptionID");
            References(x => x.Language).Column("LanguageId");
            Map(x => x.Description);
        }
    }
}
