/*
 * Maps calibration and measurement capability records to the CalibrationAndMeasurementCapability
 * table, with each property stored in a column of the same name. The CmcId key is separate from
 * the plain ServerCmcId column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CalibrationAndMeasurementCapabilityMap : ClassMap<CalibrationAndMeasurementCapability>
    {
        public CalibrationAndMeasurementCapabilityMap()
        {
            Table("CalibrationAndMeasurementCapability");

            // With no Column call, the key column takes the property name, CmcId, under the Fluent
            // NHibernate default.
            Id(x => x.CmcId);

            // Values and units are stored in paired columns, such as InterpolationValue1 with
            // InterpolationUnitOfMeasure1.
            Map(x => x.InterpolationUnitOfMeasure1);
            Map(x => x.InterpolationUnitOfMeasure2);
            Map(x => x.InterpolationValue1);
            Map(x => x.InterpolationValue2);
            Map(x => x.LinearInterceptUnitOfMeasure);
            Map(x => x.LinearInterceptValue);
            Map(x => x.LinearSlopeValue);
            Map(x => x.ServerCmcId); 
            Map(x => x.ServiceProviderNumber);
            Map(x => x.StepUnitOfMeasure);
            Map(x => x.StepValue);
            Map(x => x.Substitution);
            Map(x => x.TestLoadLessThanOrEqualValue);
            Map(x => x.TestLoadMoreThanValue);
            Map(x => x.UnitOfMeasureLessThanOrEqual);
            Map(x => x.UnitOfMeasureMoreThan);
        }
    }
}
