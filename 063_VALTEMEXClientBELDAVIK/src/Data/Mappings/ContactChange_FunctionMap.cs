using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Map the details of our ContactChange_FunctionMap entity clase to the 
    /// database 
    /// </summary>
    public class ContactChange_FunctionMap : ClassMap<ContactChange_Function>
    {
        /// <summary>
        /// Registers the mappings
        /// </summary>
        public ContactChange_FunctionMap()
        {
            //base
            Table("EVNOVIK_ContactChange_Function");

            // Each row links one contact change to one contact function by their keys.
            Id(x => x.Id).Column("ContactChangeFuncId");
            References(x => x.Function).Column("ContactFunctionId");
            // This reference owns the ContactChangeId foreign key, because the parent collection
            // is inverse; a function row whose Change is unset has no key written for it.
            References(x => x.Change).Column("ContactChangeId");
        }
    }
}
