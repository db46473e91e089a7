/*
 * Maps a model's barcode configurations to the ModelBarcodeConfiguration table, linking each row
 * to its model and barcode instrument type through foreign-key columns.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelBarcodeConfigurationMap : ClassMap<ModelBarcodeConfiguration>
    {
        public ModelBarcodeConfigurationMap()
        {
            Table("ModelBarcodeConfiguration");
            Id(x => x.Id).Column("ModelBarcodeConfigurationID");
            // Many-to-one link whose foreign key is stored in ModelID.
            References(x => x.Model).Column("ModelID");
            Map(x => x.Name).Column("ConfigurationName");
            Map(x => x.DataHasChanged);
            References(x => x.BarcodeInstrumentType).Column("BarcodeInstrumentTypeID");
        }
    }
}
