/*
 * Maps the Sensitivity entity with Fluent NHibernate, linking each row to a weighing configuration
 * and to a unit of measure for the drift value.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// NHibernate Mapping Class for <see cref="Sensitivity"/>
    /// </summary>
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
            // A second many-to-one link: the drift unit is loaded as an entity through its own ID
            // column, not stored as a plain value.
            References(x => x.SensitivityDriftUnitOfMeasure).Column("SensitivityDriftUnitOfMeasureID");
        }
    }
}
