using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Class for DeviceBarcodeConfiguration mapping
    /// </summary>
    public class DeviceBarcodeConfigurationMap : ClassMap<DeviceBarcodeConfiguration>
    {
        /// <summary>
        /// Maps DeviceBarcodeConfiguration to database table
        /// </summary>
        public DeviceBarcodeConfigurationMap()
        {
            // Barcode settings per device; this table has no EVNOVIK_ prefix.
            Table("DeviceBarcodeConfiguration");
            // The columns here use an uppercase ID suffix, and the names must match the table as
            // written.
            Id(x => x.Id).Column("DeviceBarcodeConfigurationID");
            Map(x => x.ServerId);
            References(x => x.Device).Column("DeviceID");
            References(x => x.BarcodeInstrumentType).Column("BarcodeInstrumentTypeID");
            // DataHasChanged is stored as a plain column and is not maintained by this mapping.
            Map(x => x.DataHasChanged);
        }
    }
}
