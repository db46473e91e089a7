/*
 * Maps InstrumentType to the InstrumentType table, keyed by InstrumentTypeID, with only a Code
 * column; descriptions come from InstrumentTypeLocalization rows that reference this key.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class InstrumentTypeMap : ClassMap<InstrumentType>
    {
        // constructors
        public InstrumentTypeMap()
        {
            Table("InstrumentType");

            Id(x => x.Id)
                .Column("InstrumentTypeID");

            Map(x => x.Code);
        }
    }
}
