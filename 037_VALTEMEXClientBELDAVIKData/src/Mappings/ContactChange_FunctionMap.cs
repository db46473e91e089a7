/*
 * Maps the link row between a contact change and a contact function; Change fills ContactChangeId,
 * the key that ContactChangeMap's inverse Functions collection reads.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContactChange_FunctionMap : ClassMap<ContactChange_Function>
    {
        public ContactChange_FunctionMap()
        {
            Table("EVNOVIK_ContactChange_Function");
            Id(x => x.Id).Column("ContactChangeFuncId");
            References(x => x.Function).Column("ContactFunctionId");
            References(x => x.Change).Column("ContactChangeId");
        }
    }
}
