/*
 * Maps ServiceDocumentStatus lookup rows, whose Name property reads the StatusName column;
 * ServiceDocumentQueueMap references this entity.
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
