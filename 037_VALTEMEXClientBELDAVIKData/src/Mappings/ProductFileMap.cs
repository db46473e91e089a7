/*
 * Maps ProductFile to a table named by the default convention, with ProductFileId as key and every
 * other property as a same-named column.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ProductFileMap : ClassMap<ProductFile>
    {
        public ProductFileMap()
        {
            Id(x => x.Id).Column("ProductFileId");
            Map(x => x.FileName);
            Map(x => x.Content);
            Map(x => x.Version);
            Map(x => x.Date);
            // Model is a plain mapped value here, not a reference to another entity.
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
