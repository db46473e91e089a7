/*
 * Maps the barcode instrument type's Id to BarcodeInstrumentTypeID.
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
            // With no Column call, the column name is the property name,
            // BarcodeInstrumentTypeCode.
            Map(x => x.BarcodeInstrumentTypeCode);
        }
    }
}
