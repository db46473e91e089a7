/*
 * Maps ProductFile rows keyed by ProductFileId, with every other property stored in a column named
 * after that property.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ProductFileMap : ClassMap<ProductFile>
    {
        public ProductFileMap()
        {
            // With no Table call, the table name comes from Fluent NHibernate's default naming or
            // any conventions in effect.
            Id(x => x.Id).Column("ProductFileId");
            Map(x => x.FileName);
            Map(x => x.Content);
            Map(x => x.Version);
            Map(x => x.Date);
            Map(x => x.Model);
            Map(x => x.KeyType);
            Map(x => x.KeyValue);
            Map(x => x.Generator);
            Map(x => x.Validation);
            Map(x => x.SerialNumber);
            Map(x => x.IsDownloaded);
            Map(x => x.FilePath);
        }
    }
}
