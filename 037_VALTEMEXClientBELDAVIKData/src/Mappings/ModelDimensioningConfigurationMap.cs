/*
 * Maps ModelDimensioningConfiguration to one table whose name comes from the default convention,
 * since no Table call is made. The four size values are components, so each one is flattened into
 * three columns of the same row instead of its own table. Model, both units of measure and the
 * dimensioner type are many-to-one foreign keys; the rest are plain columns.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using Entities;

    public class ModelDimensioningConfigurationMap : FluentNHibernate.Mapping.ClassMap<ModelDimensioningConfiguration>
    {
        public ModelDimensioningConfigurationMap()
        {
            Id(x => x.Id).Column("ModelDimensioningConfigurationId");
            References(x => x.Model).Column("ModelID");
            References(x => x.UnitOfMeasure).Column("UnitOfMeasureId");
            Map(x => x.MaxConveyorSpeed);
            // UnitOfMeasure and ConveyorSpeedUnitOfMeasure are separate references, so the
            // conveyor speed can carry a different unit from the object sizes.
            References(x => x.ConveyorSpeedUnitOfMeasure).Column("ConveyorSpeedUnitOfMeasureId");
            // Each Component maps Height, Length and Width of one dimension object to prefixed
            // columns: MinObjectSize.Length, for example, is read from and written to
            // MinObjectLength.
            Component(x => x.MinObjectSize, dim =>
            {
                dim.Map(x => x.Height, "MinObjectHeigth");
                dim.Map(x => x.Length, "MinObjectLength");
                dim.Map(x => x.Width, "MinObjectWidth");
            });
            Component(x => x.MaxObjectSize, dim =>
            {
                dim.Map(x => x.Height, "MaxObjectHeigth");
                dim.Map(x => x.Length, "MaxObjectLength");
                dim.Map(x => x.Width, "MaxObjectWidth");
            });
            Component(x => x.Tolerance, dim =>
            {
                dim.Map(x => x.Height, "ToleranceHeigth");
                dim.Map(x => x.Length, "ToleranceLength");
                dim.Map(x => x.Width, "ToleranceWidth");
            });
            Component(x => x.Readability, dim =>
            {
                dim.Map(x => x.Height, "ReadabilityHeigth");
                dim.Map(x => x.Length, "ReadabilityLength");
                dim.Map(x => x.Width, "ReadabilityWidth");
            });
            // Name is stored in ConfigurationName, not in a column called Name.
            Map(x => x.Name, "ConfigurationName");
            Map(x => x.DataHasChanged);
            Map(x => x.ApprovalNumber);
            References(x => x.DimensionerType).Column("DimensionerTypeId");
        }
    }
}
