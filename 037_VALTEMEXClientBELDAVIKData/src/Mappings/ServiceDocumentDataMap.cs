/*
 * Maps key-value pairs tied to a service document type. With no Table call, conventions name the
 * table, and the backticks make NHibernate quote Key as a reserved SQL word.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceDocumentDataMap : ClassMap<ServiceDocumentData>
    {
        public ServiceDocumentDataMap()
        {
            Id(x => x.Id).Column("ServiceDocumentDataID");
            References(x => x.ServiceDocumentType).Column("ServiceDocumentTypeID");
            Map(x => x.Key).Column("`Key`");
            Map(x => x.Value);
        }
    }
}
