using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Accounting indicators sit in EVNOVIK_AccountingIndicator; their descriptions are in
    /// EVNOVIK_AccountingIndicatorLocalization.
    /// </summary>
    public class AccountingIndicatorMap : ClassMap<AccountingIndicator>
    {
        public AccountingIndicatorMap()
        {
            Table("EVNOVIK_AccountingIndicator");
            Id(x => x.Id).Column("AccountingIndicatorID");
            Map(x => x.Code);
        }
    }

}
