/*
 * Maps ServiceDocumentType, keyed by ServiceDocumentTypeId, the column the queue mapping uses to
 * reference a document type.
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
