/*
 * Maps the ModelType_Instrument_Xref cross-reference table. Each row links one model type to one
 * instrument type and holds settings for that pair.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelTypeInstrumentMap : ClassMap<ModelTypeInstrument>
    {
        public ModelTypeInstrumentMap()
        {
            // The table name is set here because it differs from the entity class name, which
            // would otherwise be used.
            Table("ModelType_Instrument_Xref");

            Id(x => x.Id).Column("XRefID");
            References(x => x.ModelType).Column("ModelTypeID");
            References(x => x.InstrumentType).Column("InstrumentTypeID");
            Map(x => x.MaxRange);
            Map(x => x.AllowClass);
            Map(x => x.AllowConfiguration);
            Map(x => x.AllowUnitOfMeasure);
        }
    }
}
