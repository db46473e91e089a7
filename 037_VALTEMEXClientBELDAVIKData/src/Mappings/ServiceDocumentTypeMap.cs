/*
 * Maps ServiceDocumentType with a display name and a system name; ServiceDocumentQueueMap
 * references it through ServiceDocumentTypeId.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceDocumentTypeMap : ClassMap<ServiceDocumentType>
    {
        public ServiceDocumentTypeMap()
        {
            Id(x => x.Id).Column("ServiceDocumentTypeId");
            Map(x => x.DisplayName);
            Map(x => x.SystemName);
        }
    }
}
