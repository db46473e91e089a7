/*
 * Maps sales leads with customer address fields, an XML payload, a sync flag and their
 * attachments, loading the lead type and attachments together with the lead.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.SalesLead>
    {
        public SalesLeadMap()
        {
            this.Table("SalesLead");
            this.Id(x => x.Id).Column("SalesLeadId");
            // Not lazy, so the type is loaded with each lead rather than through a proxy.
            this.References(x => x.Type).Column("SalesLeadTypeId").Not.LazyLoad();
            this.Map(x => x.CustomerName);
            this.Map(x => x.CustomerCity);
            this.Map(x => x.CustomerState);
            this.Map(x => x.CustomerPostalCode);
            this.Map(x => x.AssignmentNumber);
            this.Map(x => x.IsSynchronized);
            this.Map(x => x.SalesLeadXml);
            this.Map(x => x.CreatedDate);
            // Inverse leaves the SalesLeadId foreign key to each attachment's own reference, so
            // attachments must point to their lead. The cascade saves and deletes them with the
            // lead, and it deletes any attachment removed from the collection.
            this.HasMany(x => x.Attachments).Inverse().KeyColumn("SalesLeadId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }
}
