using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AccountingIndicatorLocalizationMap : ClassMap<AccountingIndicatorLocalization>
    {
        public AccountingIndicatorLocalizationMap()
        {
            // This table carries the EVNOVIK_ prefix and ID columns end in "ID", unlike the other
            // lookups, so names must match exactly.
            Table("EVNOVIK_AccountingIndicatorLocalization");
            Id(x => x.Id).Column("AccountingIndicatorLocalizationID");
            // Uses AccountingIndicator rather than LocalizedEntity, so code written against
            // LocalizedEntity does not see this link.
            References(x => x.AccountingIndicator).Column("AccountingIndicatorID");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageID");
        }
    }

}
