/*
 * Maps legal verification action options to their table, each row naming one option of one action.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class LegalVerificationActionOptionMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.LegalVerificationActionOption>
    {
        public LegalVerificationActionOptionMap()
        {
            this.Table("LegalVerificationActionOption");
            this.Id(x => x.Id).Column("LegalVerificationActionOptionId");
            // Many-to-one link, so several option rows can belong to the same action.
            this.References(x => x.LegalVerificationAction).Column("LegalVerificationActionId");
            this.Map(x => x.Name);
            this.Map(x => x.DataType);
            this.Map(x => x.Required);
            // DataType, Required and DefaultValueParameter are plain columns named after the
            // properties by FluentNHibernate's default convention.
            this.Map(x => x.DefaultValueParameter);
        }
    }
}
