/*
 * Maps SparePartSerialNumber to EVNOVIK_SparePart_SerialNumber, keyed by SparePartSerialNumberID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class SparePartSerialNumberMap : ClassMap<SparePartSerialNumber>
	{
        public SparePartSerialNumberMap()
		{
            Table("EVNOVIK_SparePart_SerialNumber");

			Id(x => x.Id).Column("SparePartSerialNumberID");
			Map(x => x.SerialNumber);
			// SparePartID is a many-to-one link, so SparePart loads as the referenced entity.
			References(x => x.SparePart).Column("SparePartID");
		}
	}
}
