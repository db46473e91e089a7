/*
 * Maps a serial number recorded against a spare part. Many serial numbers can point to one part
 * through SparePartID.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class SparePartSerialNumberMap : ClassMap<SparePartSerialNumber>
    {
        public SparePartSerialNumberMap()
        {
            Table("EVNOVIK_SparePart_SerialNumber");

            Id(x => x.Id).Column("SparePartSerialNumberID");
            Map(x => x.SerialNumber);
            References(x => x.SparePart).Column("SparePartID");
        }
    }
}
