/*
 * Describes to FluentNHibernate how ContactChange rows are stored: properties as same-named
 * columns, gender as a foreign key, and function links as owned child rows.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Map the details of our ContactChange entity clase to the database 
    /// </summary>
    public class ContactChangeMap : ClassMap<ContactChange>
    {
        /// <summary>
        /// Registers the mappings
        /// </summary>
        public ContactChangeMap()
        {
            //base
            Table("EVNOVIK_ContactChange");

            // Only the key column differs from its property name, so only it is named explicitly.
            Id(x => x.Id).Column("ContactChangeID");
            Map(x => x.AssignmentNumber);
            Map(x => x.ContactEmail);
            Map(x => x.ContactFirstName);
            Map(x => x.ContactID);
            Map(x => x.ContactJobTitle);
            Map(x => x.ContactLastName);
            Map(x => x.ContactPhone);
            Map(x => x.Language);
            Map(x => x.IsUploaded);
            Map(x => x.WorkAddressId);
            References(x => x.Gender).Column("GenderId");
            Map(x => x.IsMatched);
            // Inverse means each child's Change reference writes ContactChangeId, so set it before
            // saving; children load eagerly and are deleted when removed.
            HasMany(x => x.Functions).Inverse().KeyColumn("ContactChangeId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }
}
