/*
 * Maps ServiceDocumentStatus, keyed by ServiceDocumentStatusId, the column the queue mapping uses
 * to reference a status.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceDocumentStatusMap : ClassMap<ServiceDocumentStatus>
    {
        public ServiceDocumentStatusMap()
        {
            Id(x => x.Id).Column("ServiceDocumentStatusId");
            Map(x => x.Name).Column("StatusName");
        }
    }
}
