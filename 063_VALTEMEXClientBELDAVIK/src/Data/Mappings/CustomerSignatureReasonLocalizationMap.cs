/*
 * Maps a per-language description of a customer signature reason to the
 * EVNOVIK_CustomerSignatureReasonLocalization table, keyed by
 * CustomerSignatureReasonLocalizationID.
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
            this.Id(x => x.Id).Column("CustomerSignatureReasonLocalizationID");
            // Both References are many-to-one links, so each row holds LanguageID and
            // CustomerSignatureReasonID foreign keys, and several rows may share one reason.
            this.References(x => x.Language).Column("LanguageID");
            this.Map(x => x.Description);
            this.References(x => x.CustomerSignatureReason).Column("CustomerSignatureReasonID");
        }
    }
}
