/*
 * Maps TemperatureTolerance, linked to a weighing configuration and to a unit of measure. It uses
 * TemperatureUnitOfMeasureID, the same foreign key column name as the Temperature map. The
 * remaining properties are plain columns named after themselves: tolerances above and below,
 * readability settings, and MoisturecSmartCal values. The MoisturecSmartCal values include groups
 * numbered 70, 100, 130 and 160.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class TemperatureToleranceMap : ClassMap<TemperatureTolerance>
    {
        public TemperatureToleranceMap()
        {
            Id(x => x.Id).Column("TemperatureToleranceID");
            References(x => x.Configuration).Column("ModelWeighingConfigurationID");

            Map(x => x.ToleranceAbove);
            Map(x => x.ToleranceBelow);
            Map(x => x.MoistureReadability);
            Map(x => x.ReadabilityTemperature);
            Map(x => x.ReadabilityRangeFrom);
            Map(x => x.ReadabilityRangeTo);
            Map(x => x.MoisturecSmartCalReadabilityValue);
            Map(x => x.MoisturecSmartCalTestTempValue);
            Map(x => x.MoisturecSmartCalTestTimeValue);
            // Each numbered group has three columns: Value, TolValuePlus and TolValueMinus. Adding
            // a group means adding all three here and on the entity.
            Map(x => x.MoisturecSmartCalTest70Value);
            Map(x => x.MoisturecSmartCalTest70TolValuePlus);
            Map(x => x.MoisturecSmartCalTest70TolValueMinus);
            Map(x => x.MoisturecSmartCalTest100Value);
            Map(x => x.MoisturecSmartCalTest100TolValuePlus);
            Map(x => x.MoisturecSmartCalTest100TolValueMinus);
            Map(x => x.MoisturecSmartCalTest130Value);
            Map(x => x.MoisturecSmartCalTest130TolValuePlus);
            Map(x => x.MoisturecSmartCalTest130TolValueMinus);
            Map(x => x.MoisturecSmartCalTest160Value);
            Map(x => x.MoisturecSmartCalTest160TolValuePlus);
            Map(x => x.MoisturecSmartCalTest160TolValueMinus);
            References(x => x.UnitOfMeasure).Column("TemperatureUnitOfMeasureID");
        }
    }
}
