/*
 * Maps the DeviceBarcodeConfiguration entity onto its table for FluentNHibernate, with a surrogate
 * key, a ServerId value, many-to-one links to a device and a barcode instrument type, and a
 * DataHasChanged flag.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class DeviceBarcodeConfigurationMap : ClassMap<DeviceBarcodeConfiguration>
    {
        public DeviceBarcodeConfigurationMap()
        {
            Table("DeviceBarcodeConfiguration");

            Id(x => x.Id).Column("DeviceBarcodeConfigurationID");
            Map(x => x.ServerId);
            References(x => x.Device).Column("DeviceID");
            References(x => x.BarcodeInstrumentType).Column("BarcodeInstrumentTypeID");
            Map(x => x.DataHasChanged);
        }
    }
}
