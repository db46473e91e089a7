/*
 * Maps the DeviceWeighingConfiguration entity to its table through FluentNHibernate. The key and
 * name use explicit column names, and the other plain properties map to columns named after them.
 * Device, range type, class, unit of measure and instrument type are many-to-one links, each
 * stored as a foreign-key ID column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Metodo mapeamento da entidade ConfiguracaoPesagemEquipamento x Equipamento
    /// </summary>
    public class DeviceWeighingConfigurationMap : ClassMap<DeviceWeighingConfiguration>
    {
        /// <summary>
        /// Construtor
        /// </summary>
        public DeviceWeighingConfigurationMap()
        {
            // The key column is named explicitly, so renaming the Id property leaves the stored
            // column unchanged.
            Id(x => x.Id).Column("DeviceWeighingConfigurationID");
            Map(x => x.ServerId);
            Map(x => x.Name, "DeviceWeighingConfigurationName");
            // Many-to-one link: only the DeviceID foreign key is stored on this row.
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
            Map(x => x.Ranges);
        }

    }
}
