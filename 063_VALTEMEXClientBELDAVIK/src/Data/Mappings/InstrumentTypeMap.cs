/*
 * Maps InstrumentType to the InstrumentType table, keyed by InstrumentTypeID, with Code read from
 * a same-named column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class InstrumentTypeMap : ClassMap<InstrumentType>
    {
        public InstrumentTypeMap()
        {
            Table("InstrumentType");
            Id(x => x.Id).Column("InstrumentTypeID");
            Map(x => x.Code);
        }
    }
}
