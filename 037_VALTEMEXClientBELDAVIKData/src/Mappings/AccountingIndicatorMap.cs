/*
 * Maps AccountingIndicator to the EVNOVIK_AccountingIndicator table, keyed by
 * AccountingIndicatorID, with Code as its only other column.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using FluentNHibernate.Mapping;
    using Entities;

    public class AccountingIndicatorMap : ClassMap<AccountingIndicator>
    {
        public AccountingIndicatorMap()
        {
            this.Table("EVNOVIK_AccountingIndicator");
            this.Id(x => x.Id).Column("AccountingIndicatorID");
            this.Map(x => x.Code);
        }
    }
}
