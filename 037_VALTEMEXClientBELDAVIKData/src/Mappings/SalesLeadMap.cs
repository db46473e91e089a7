/*
 * Maps a sales lead with customer location fields, a sync flag, raw XML and a creation time,
 * loading its type eagerly and owning its attachments.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SalesLeadMap : ClassMap<SalesLead>
    {
        public SalesLeadMap()
        {
            Table("SalesLead");
            Id(x => x.Id).Column("SalesLeadId");

            References(x => x.Type).Not.LazyLoad().Column("SalesLeadTypeId");
            Map(x => x.CustomerName);
            Map(x => x.CustomerCity);
            Map(x => x.CustomerState);
            Map(x => x.CustomerPostalCode);
            Map(x => x.AssignmentNumber);
            Map(x => x.IsSynchronized);
            Map(x => x.SalesLeadXml);
            Map(x => x.CreatedDate);

            // Inverse, so each attachment's own SalesLead sets the key. Saves and deletes cascade,
            // and attachments removed from the list are deleted. Attachments, file bytes included,
            // load with every lead.
            HasMany(x => x.Attachments).Inverse().KeyColumn("SalesLeadId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }

}
