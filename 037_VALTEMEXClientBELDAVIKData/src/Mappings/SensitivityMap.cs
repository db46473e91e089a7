/*
 * Maps Sensitivity with two many-to-one links: one to its weighing configuration, and one to the
 * unit of measure for SensitivityDrift through SensitivityDriftUnitOfMeasureID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SensitivityMap : ClassMap<Sensitivity>
    {
        public SensitivityMap()
        {
            Id(x => x.Id).Column("SensitivityID");
            References(x => x.Configuration).Column("ModelWeighingConfigurationID");

            Map(x => x.ReferenceWeight);
            Map(x => x.SensitivityDrift);
            Map(x => x.Tolerance);
            Map(x => x.WeightClass);
            Map(x => x.SensMethode);
            // The foreign key column name cannot be derived from the property name, so it is
            // spelled out here.
            References(x => x.SensitivityDriftUnitOfMeasure).Column("SensitivityDriftUnitOfMeasureID");
        }
    }
}
