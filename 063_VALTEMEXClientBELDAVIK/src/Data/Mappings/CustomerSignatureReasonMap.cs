/*
 * Maps the CustomerSignatureReason entity to the EVNOVIK_CustomerSignatureReason table, keyed by
 * CustomerSignatureReasonId, with its Code column; localized descriptions live in a separate
 * mapped table.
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
            this.Id(x => x.Id).Column("CustomerSignatureReasonId");
            this.Map(x => x.Code);
        }
    }
}
