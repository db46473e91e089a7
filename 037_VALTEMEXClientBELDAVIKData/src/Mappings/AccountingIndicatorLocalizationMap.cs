namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using Entities;

    public class AccountingIndicatorLocalizationMap : FluentNHibernate.Mapping.ClassMap<AccountingIndicatorLocalization>
    {
        public AccountingIndicatorLocalizationMap()
        {
            // This table carries an EVNOVIK_ prefix, so the default class-name table would not match.
            this.Table("EVNOVIK_AccountingIndicatorLocalization");
            this.Id(x => x.Id).Column("AccountingIndicatorLocalizationID");
            // Unlike other localization maps, the parent property is named AccountingIndicator,
            // not LocalizedEntity.
            this.References(x => x.AccountingIndicator).Column("AccountingIndicatorID");
            this.Map(x => x.Description);
            this.References(x => x.Language).Column("LanguageID");
        }
    }
}
