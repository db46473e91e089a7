/*
 * Maps service document key and value pairs, each belonging to one service document type.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ServiceDocumentDataMap : FluentNHibernate.Mapping.ClassMap<VALTEMEX.Client.BELDAVIK.Data.Entities.ServiceDocumentData>
    {
        public ServiceDocumentDataMap()
        {
            // No Table call, so the table name comes from FluentNHibernate's default convention
            // for the class.
            this.Id(x => x.Id).Column("ServiceDocumentDataID");
            this.References(x => x.ServiceDocumentType).Column("ServiceDocumentTypeID");
            // The backticks make NHibernate quote the column name, since Key is a reserved word in
            // SQL.
            this.Map(x => x.Key).Column("`Key`");
            this.Map(x => x.Value);
        }
    }
}
