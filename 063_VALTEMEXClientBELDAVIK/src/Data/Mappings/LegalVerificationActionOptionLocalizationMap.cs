/*
 * Maps localized descriptions of legal verification action options to the
 * LegalVerificationActionOptionLocalization table, keyed by its own id column.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class LegalVerificationActionOptionLocalizationMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.LegalVerificationActionOptionLocalization>
    {
        public LegalVerificationActionOptionLocalizationMap()
        {
            this.Table("LegalVerificationActionOptionLocalization");
            this.Id(x => x.Id).Column("LegalVerificationActionOptionLocalizationId");
            // Each row points to one option and, on the next line, to one language, so an option
            // can have one description per language.
            this.References(x => x.LegalVerificationActionOption).Column("LegalVerificationActionOptionID");
            this.References(x => x.Language).Column("LanguageId");
            this.Map(x => x.Description);
        }
    }
}
