/*
 * Maps one weighing configuration of a model: a ModelID reference, four numbered Capacity, D and E
 * columns each, and references to range type, class, unit of measure and instrument type.
 */
using System.ComponentModel.Design;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelWeighingConfigurationMap : ClassMap<Entities.ModelWeighingConfiguration>
    {
        public ModelWeighingConfigurationMap()
        {
            Id(x => x.Id).Column("ModelWeighingConfigurationID");

            References<Entities.Model>(x => x.Model).Column("ModelID");
            // The second argument to Map names the column, so Name is stored in
            // ModelWeighingConfigurationName.
            Map(x => x.Name, "ModelWeighingConfigurationName");
            Map(x => x.Capacity1);
            Map(x => x.Capacity2);
            Map(x => x.Capacity3);
            Map(x => x.Capacity4);
            Map(x => x.D1);
            Map(x => x.D2);
            Map(x => x.D3);
            Map(x => x.D4);
            Map(x => x.E1);
            Map(x => x.E2);
            Map(x => x.E3);
            Map(x => x.E4);

            // These four references are many-to-one links, each through its own foreign key column
            // named after the target type.
            References<Entities.RangeType>(x => x.RangeType).Column("RangeTypeID");
            References<Entities.Class>(x => x.Class).Column("ClassID");
            References<Entities.UnitOfMeasure>(x => x.UnitOfMeasure).Column("UnitOfMeasureID");
            References<Entities.InstrumentType>(x => x.InstrumentType).Column("InstrumentTypeID");

            Map(x => x.Ranges);
            Map(x => x.WeighingPanTechnology);
            Map(x => x.DataHasChanged);
            Map(x => x.CustomConfiguration);
        }
    }
}
