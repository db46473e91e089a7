/*
 * Maps a model's dimensioning configuration for NHibernate, storing scalar settings, three
 * many-to-one references held as foreign keys, and four height/length/width triples flattened into
 * the same row. With no Table call, the table name comes from the configured conventions.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelDimensioningConfigurationMap : ClassMap<ModelDimensioningConfiguration>
    {
        public ModelDimensioningConfigurationMap()
        {
            Id(x => x.Id).Column("ModelDimensioningConfigurationId");
            References(x => x.Model).Column("ModelID");
            // UnitOfMeasure and ConveyorSpeedUnitOfMeasure are separate references, so object
            // sizes and conveyor speed can be stored in different units.
            References(x => x.UnitOfMeasure).Column("UnitOfMeasureId");
            Map(x => x.MaxConveyorSpeed);
            References(x => x.ConveyorSpeedUnitOfMeasure).Column("ConveyorSpeedUnitOfMeasureId");

            // Component keeps MinObjectSize as a value object without its own table: its height,
            // length and width fill three columns of this row, and the same pattern repeats for
            // the other three sizes.
            Component(x => x.MinObjectSize,
                dim =>
                {
                    dim.Map(x => x.Height, "MinObjectHeigth");
                    dim.Map(x => x.Length, "MinObjectLength");
                    dim.Map(x => x.Width, "MinObjectWidth");
                });
            Component(x => x.MaxObjectSize,
                dim =>
                {
                    dim.Map(x => x.Height, "MaxObjectHeigth");
                    dim.Map(x => x.Length, "MaxObjectLength");
                    dim.Map(x => x.Width, "MaxObjectWidth");
                });
            Component(x => x.Tolerance,
                dim =>
                {
                    dim.Map(x => x.Height, "ToleranceHeigth");
                    dim.Map(x => x.Length, "ToleranceLength");
                    dim.Map(x => x.Width, "ToleranceWidth");
                });
            Component(x => x.Readability,
                dim =>
                {
                    dim.Map(x => x.Height, "ReadabilityHeigth");
                    dim.Map(x => x.Length, "ReadabilityLength");
                    dim.Map(x => x.Width, "ReadabilityWidth");
                });
            Map(x => x.Name).Column("ConfigurationName");
            Map(x => x.DataHasChanged);
            References(x => x.DimensionerType).Column("DimensionerTypeId");
        }
    }
}
