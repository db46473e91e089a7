/*
 * Maps best measurement capability rows, which hold a service provider, a coefficient and a
 * maximum for a weight class, to the BestMeasurementCapability table.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="BestMeasurementCapability"/>
    /// </summary>
    public class BestMeasurementCapabilityMapping : ClassMap<BestMeasurementCapability>
    {
        public BestMeasurementCapabilityMapping()
        {
            Table("BestMeasurementCapability");
            Id(x => x.Id).Column("BestMeasurementCapabilityID");
            Map(x => x.ServiceProvider);
            // The WeightClass property is read through the EquipmentClassId column, so renaming
            // either side must keep this pairing.
            References(x => x.WeightClass).Column("EquipmentClassId");
            Map(x => x.Coefficient);
            Map(x => x.Maximum);

        }
    }
}
