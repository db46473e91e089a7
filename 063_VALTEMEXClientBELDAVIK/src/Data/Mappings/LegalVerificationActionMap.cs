/*
 * Maps LegalVerificationAction to its same-named table with a key and a Name column, and
 * localization rows reference it by that key.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class LegalVerificationActionMap : ClassMap<LegalVerificationAction>
    {
        public LegalVerificationActionMap()
        {
            Table("LegalVerificationAction");
            Id(x => x.Id).Column("LegalVerificationActionID");

            Map(x => x.Name);
        }
    }
}
