/*
 * Maps Temperature, linked to a weighing configuration and, through TemperatureUnitOfMeasureID, to
 * a unit of measure. Order, TargetTemp, TimeInterval and the two tolerances are plain columns.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class TemperatureMap : ClassMap<Temperature>
    {
        public TemperatureMap()
        {
            Id(x => x.Id).Column("TemperatureID");
            References(x => x.Configuration).Column("ModelWeighingConfigurationID");

            // The square brackets quote the column name in the generated SQL, because ORDER is an
            // SQL keyword.
            Map(x => x.Order).Column("[Order]");
            Map(x => x.TargetTemp);
            Map(x => x.TimeInterval);
            Map(x => x.ToleranceAbove);
            Map(x => x.ToleranceBelow);
            References(x => x.UnitOfMeasure).Column("TemperatureUnitOfMeasureID");
        }
    }
}
