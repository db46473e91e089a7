/*
 * Maps a description of a contact function in one language to the
 * EVNOVIK_ContactFunctionLocalization table. Several rows can point to the same function, one for
 * each language.
 */
using FluentNHibernate.Mapping;
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContactFunctionLocalizationMap : ClassMap<ContactFunctionLocalization>
    {
        public ContactFunctionLocalizationMap()
        {
            Table("EVNOVIK_ContactFunctionLocalization");
            Id(x => x.Id).Column("ContactFunctionLocalizationId");
            // This is a many-to-one link. The ContactFunctionId foreign key ties each description
            // back to its function row, which stores only the code.
            References(x => x.LocalizedEntity).Column("ContactFunctionId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
