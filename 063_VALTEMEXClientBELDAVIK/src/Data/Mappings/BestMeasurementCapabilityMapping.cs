using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class BestMeasurementCapabilityMapping : ClassMap<BestMeasurementCapability>
    {
        public BestMeasurementCapabilityMapping()
        {
            // Unlike the EVNOVIK tables, this table name has no prefix, so it must match the database
            // exactly.
            Table("BestMeasurementCapability");
            Id(x => x.Id).Column("BestMeasurementCapabilityID");
            Map(x => x.ServiceProvider);
            // The WeightClass property maps to the EquipmentClassId column; renaming either side
            // breaks the join.
            References(x => x.WeightClass).Column("EquipmentClassId");
            Map(x => x.Coefficient);
            Map(x => x.Maximum);
        }
    }
}
