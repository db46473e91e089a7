/*
 * Maps the link between a device and an environmental factor, with its own Id and two flag
 * columns.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class DeviceEnvironmentalFactorMap : ClassMap<DeviceEnvironmentalFactor>
    {
        public DeviceEnvironmentalFactorMap()
        {
            Table("Device_EnvironmentalFactor");
            Id(x => x.Id).Column("DeviceEnvironmentalFactorId");
            // The foreign key holds the factor's Code, which EnvironmentalFactorMap uses as its
            // identifier.
            References(x => x.EnvironmentalFactor).Column("EnvironmentalFactorCode");
            References(x => x.Device).Column("DeviceID");

            Map(x => x.Synchronized);
            Map(x => x.Deleted);
        }
    }
}
