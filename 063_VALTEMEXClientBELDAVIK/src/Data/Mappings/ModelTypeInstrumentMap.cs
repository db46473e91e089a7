/*
 * Maps the cross-reference between model types and instrument types, stored in
 * ModelType_Instrument_Xref under its own XRefID key; each row references one ModelType and one
 * InstrumentType by foreign key and carries MaxRange and the three Allow columns for that pair.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ModelTypeInstrumentMap : ClassMap<ModelTypeInstrument>
    {
        public ModelTypeInstrumentMap()
        {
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
