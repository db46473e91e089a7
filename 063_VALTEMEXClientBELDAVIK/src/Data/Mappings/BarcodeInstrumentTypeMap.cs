/*
 * Maps BarcodeInstrumentType to its table, with the key in column BarcodeInstrumentTypeID and the
 * code in a column named after its property.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class BarcodeInstrumentTypeMap : ClassMap<BarcodeInstrumentType>
    {
        public BarcodeInstrumentTypeMap()
        {
            Table("BarcodeInstrumentType");

            Id(x => x.Id).Column("BarcodeInstrumentTypeID");
            Map(x => x.BarcodeInstrumentTypeCode);
        }
    }
}
