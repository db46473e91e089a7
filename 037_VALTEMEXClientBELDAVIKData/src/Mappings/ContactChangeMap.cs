/*
 * Maps a recorded contact change to table EVNOVIK_ContactChange, together with its gender link and
 * its function rows.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContactChangeMap : ClassMap<ContactChange>
    {
        public ContactChangeMap()
        {
            Table("EVNOVIK_ContactChange");
            Id(x => x.Id).Column("ContactChangeID");
            Map(x => x.AssignmentNumber);
            Map(x => x.ContactEmail);
            Map(x => x.ContactFirstName);
            Map(x => x.ContactID);
            Map(x => x.ContactJobTitle);
            Map(x => x.ContactLastName);
            Map(x => x.ContactPhone);
            // Language is a plain column here, unlike the Language references in the localization
            // maps.
            Map(x => x.Language);
            Map(x => x.IsUploaded);
            Map(x => x.WorkAddressId);
            References(x => x.Gender).Column("GenderId");
            Map(x => x.IsMatched);
            Map(x => x.ContactTitle);
            // Inverse: each child's Change reference writes ContactChangeId, so it must be set
            // before saving; removed children are deleted, and Not.LazyLoad loads them with the
            // parent.
            HasMany(x => x.Functions).Inverse().KeyColumn("ContactChangeId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }
}
