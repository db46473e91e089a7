/*
 * Maps options that belong to a legal verification action, each with a name, a data type, a
 * required flag and a default-value parameter, to LegalVerificationActionOption.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="LegalVerificationActionOption"/>
    /// </summary>
    public class LegalVerificationActionOptionMap : ClassMap<LegalVerificationActionOption>
    {
        public LegalVerificationActionOptionMap()
        {
            Table("LegalVerificationActionOption");
            Id(x => x.Id).Column("LegalVerificationActionOptionId");
            // Many-to-one link through LegalVerificationActionId, so several options can share one
            // action.
            References(x => x.LegalVerificationAction).Column("LegalVerificationActionId");
            Map(x => x.Name);
            Map(x => x.DataType);
            Map(x => x.Required);
            Map(x => x.DefaultValueParameter);
        }
    }
}
