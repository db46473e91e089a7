using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Holds only the code. Descriptions come from the EVNOVIK_ContactFunctionLocalization rows.
    /// </summary>
    public class ContactFunctionMap : ClassMap<ContactFunction>
    {
        public ContactFunctionMap()
        {
            Table("EVNOVIK_ContactFunction");
            Id(x => x.Id).Column("ContactFunctionId");
            // The column name defaults to the property name.
            Map(x => x.Code);
            
        }
    }

}
