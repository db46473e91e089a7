/*
 * Maps ModelWeighingConfiguration entities with Fluent NHibernate: each row belongs to one model
 * through ModelID and stores four numbered Capacity, D and E values, plus references to range
 * type, class, unit of measure and instrument type rows.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelWeighingConfigurationMap : ClassMap<ModelWeighingConfiguration>
    {
        public ModelWeighingConfigurationMap()
        {
            Id(x => x.Id).Column("ModelWeighingConfigurationID");
            References(x => x.Model).Column("ModelID");
            Map(x => x.Name).Column("ModelWeighingConfigurationName");
            // These twelve properties have no Column call, so their columns take the property
            // names, such as Capacity1 or E4.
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
            References(x => x.RangeType).Column("RangeTypeID");
            References(x => x.Class).Column("ClassID");
            References(x => x.UnitOfMeasure).Column("UnitOfMeasureID");
            References(x => x.InstrumentType).Column("InstrumentTypeID");
            Map(x => x.Ranges);
            Map(x => x.WeighingPanTechnology);
            Map(x => x.DataHasChanged);
            Map(x => x.CustomConfiguration);
        }
    }
}
