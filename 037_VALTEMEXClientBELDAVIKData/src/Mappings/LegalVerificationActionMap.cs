/*
 * Maps named legal verification actions to LegalVerificationAction, each tied to a sales
 * organization.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="LegalVerificationAction"/>
    /// </summary>
    public class LegalVerificationActionMap : ClassMap<LegalVerificationAction>
    {
        public LegalVerificationActionMap()
        {
            Table("LegalVerificationAction");
            Id(x => x.Id).Column("LegalVerificationActionID");
            // SalesOrgID is a many-to-one foreign key, so the action loads its SalesOrg entity
            // instead of a raw id.
            References(x=>x.SalesOrg).Column("SalesOrgID");
            Map(x => x.Name);
        }
    }
}
