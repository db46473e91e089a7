using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// ContactFunction mapping
    /// </summary>
    public class ContactFunctionMap : ClassMap<ContactFunction>
    {
        /// <summary>
        /// Map to DB Table
        /// </summary>
        public ContactFunctionMap()
        {
            // Contact function lookup; the display text is held in
            // EVNOVIK_ContactFunctionLocalization.
            Table("EVNOVIK_ContactFunction");
            Id(x => x.Id).Column("ContactFunctionId");
            Map(x => x.Code);
        }
    }
}
