/*
 * Maps CustomerSignatureReason to EVNOVIK_CustomerSignatureReason, keyed by
 * CustomerSignatureReasonId, with a single Code column; per-language text is kept in the
 * localization rows that reference this key.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CustomerSignatureReasonMap : ClassMap<CustomerSignatureReason>
    {
        public CustomerSignatureReasonMap()
        {
            Table("EVNOVIK_CustomerSignatureReason");

            Id(x => x.Id).Column("CustomerSignatureReasonId");

            Map(x => x.Code);
        }
    }
}
