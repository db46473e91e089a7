/*
 * Maps per-language descriptions of customer signature reasons to
 * EVNOVIK_CustomerSignatureReasonLocalization. Each row holds a Description and is many-to-one
 * with a Language through LanguageID and with a CustomerSignatureReason through
 * CustomerSignatureReasonID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CustomerSignatureReasonLocalizationMap : ClassMap<CustomerSignatureReasonLocalization>
    {
        public CustomerSignatureReasonLocalizationMap()
        {
            Table("EVNOVIK_CustomerSignatureReasonLocalization");

            Id(x => x.Id).Column("CustomerSignatureReasonLocalizationID");

            References(x => x.Language)
                .Column("LanguageID");

            Map(x => x.Description);

            References(x => x.CustomerSignatureReason)
                .Column("CustomerSignatureReasonID");
        }
    }
}
