using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Class for ContactFunction localization class mapping
    /// </summary>
    public class ContactFunctionLocalizationMap : ClassMap<ContactFunctionLocalization>
    {
        /// <summary>
        /// Map to DB Table
        /// </summary>
        public ContactFunctionLocalizationMap()
        {
            // Localized descriptions of contact functions, one row per contact function and
            // language.
            Table("EVNOVIK_ContactFunctionLocalization");
            Id(x => x.Id).Column("ContactFunctionLocalizationId");
            // The ContactFunctionId column must match the key column used in ContactFunctionMap.
            References(x => x.LocalizedEntity).Column("ContactFunctionId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
