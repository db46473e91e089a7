/*
 * Maps a device's automatic weighing configuration and links it by foreign keys to its device,
 * weighing type, class and four units of measure, with lane, belt speed and naming values as plain
 * columns.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Class for Device Specific Configuration mapping
    /// </summary>
    public class DeviceAutomaticWeighingConfigurationMap: ClassMap<DeviceAutomaticWeighingConfiguration>
    {
        /// <summary>
        /// Maps DeviceAutomaticWeighingConfiguration to database table
        /// </summary>
        public DeviceAutomaticWeighingConfigurationMap()
        {
            // No Table call is made, so the table name follows Fluent NHibernate's default for the
            // entity.
            Id(x => x.Id).Column("DeviceAutomaticWeighingConfigurationId"); ;
            Map(x => x.ServerId);
            References(x => x.Device).Column("DeviceId");
            References(x => x.AutomaticWeighingType).Column("AutomaticWeighingTypeId");
            References(x => x.Class).Column("AutomaticWeighingClassId");
            References(x => x.Mass).Column("MassUnitOfMeasureId");
            References(x => x.SpeedLength).Column("SpeedLengthUnitOfMeasureId");
            References(x => x.SpeedTime).Column("SpeedTimeUnitOfMeasureId");
            References(x => x.Length).Column("LengthUnitOfMeasureId");
            Map(x => x.NumberOfLanes);
            Map(x => x.WeighingConveyorsPerLanes);
            Map(x => x.ConfigurationName);
            Map(x => x.DataHasChanged);
            Map(x => x.MaxBeltSpeed);
            Map(x => x.IsBidirectional);
            Map(x => x.LaneWidth);
            // Child configurations are kept as one JSON string, and StringClob with nvarchar(max)
            // lets it grow past the default string column length.
            Map(x => x.ChildConfigurationsJson).CustomType("StringClob").CustomSqlType("nvarchar(max)");
        }
    }
}
