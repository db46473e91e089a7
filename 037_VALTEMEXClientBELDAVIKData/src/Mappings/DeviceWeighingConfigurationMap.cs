/*
 * Maps DeviceWeighingConfiguration, mixing plain columns with many-to-one links. Device,
 * RangeType, Class, UnitOfMeasure and InstrumentType are each loaded as entities through a foreign
 * key column. The capacity, D, E, CellId, DataHasChanged and Ranges properties are plain values.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class DeviceWeighingConfigurationMap : ClassMap<DeviceWeighingConfiguration>
    {
        public DeviceWeighingConfigurationMap()
        {
            Id(x => x.Id).Column("DeviceWeighingConfigurationID");

            Map(x => x.ServerId);
            // The second argument to Map names the column, the same as a Column call would, so
            // Name is stored in DeviceWeighingConfigurationName.
            Map(x => x.Name, "DeviceWeighingConfigurationName");
            References(x => x.Device).Column("DeviceID");
            Map(x => x.Capacity1);
            Map(x => x.Capacity2);
            Map(x => x.Capacity3);
            Map(x => x.Capacity4);
            Map(x => x.D1);
            Map(x => x.D2);
            Map(x => x.D3);
            Map(x => x.D4);
            Map(x => x.E1);
            Map(x => x.E2);
            Map(x => x.E3);
            Map(x => x.E4);
            References(x => x.RangeType).Column("RangeTypeID");
            References(x => x.Class).Column("ClassID");
            References(x => x.UnitOfMeasure).Column("UnitOfMeasureID");
            Map(x => x.CellId);
            Map(x => x.DataHasChanged);
            References(x => x.InstrumentType).Column("InstrumentTypeID");
            // Ranges is a plain column value, separate from the RangeType reference above.
            Map(x => x.Ranges);
        }
    }
}
