/*
 * Maps the capability entity to table CalibrationAndMeasurementCapability, giving every property a
 * column of the same name because no Column calls are made.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class CalibrationAndMeasurementCapabilityMap : ClassMap<CalibrationAndMeasurementCapability>
    {
        #region Constructor

        public CalibrationAndMeasurementCapabilityMap()
        {
            Table("CalibrationAndMeasurementCapability");
            // The key column is CmcId, named by convention.
            Id(x => x.CmcId);
            // Interpolation values and their units are stored as two numbered column pairs.
            Map(x => x.InterpolationUnitOfMeasure1);
            Map(x => x.InterpolationUnitOfMeasure2);
            Map(x => x.InterpolationValue1);
            Map(x => x.InterpolationValue2);
            Map(x => x.LinearInterceptUnitOfMeasure);
            Map(x => x.LinearInterceptValue);
            Map(x => x.LinearSlopeValue);
            // ServerCmcId is an ordinary column beside the local key CmcId, and this mapping does
            // not link the two.
            Map(x => x.ServerCmcId);
            Map(x => x.ServiceProviderNumber);
            Map(x => x.StepUnitOfMeasure);
            Map(x => x.StepValue);
            Map(x => x.Substitution);
            // The two test-load thresholds and their units are plain columns; the mapping applies
            // no range rules to them.
            Map(x => x.TestLoadLessThanOrEqualValue);
            Map(x => x.TestLoadMoreThanValue);
            Map(x => x.UnitOfMeasureLessThanOrEqual);
            Map(x => x.UnitOfMeasureMoreThan);
            Map(x => x.WeightSetType);
            Map(x => x.WeightSetClass);
        }

        #endregion
    }
}
