/*
 * Maps SparePartOrderStatus to the EVNOVIK_SparePartsOrderStatus table, reading its Id from
 * SpartPartsOrderStatusId and Code and Description from same-named columns.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class SparePartOrderStatusMap : ClassMap<SparePartOrderStatus>
	{
        public SparePartOrderStatusMap()
		{
            Table("EVNOVIK_SparePartsOrderStatus");

			Id(x => x.Id).Column("SpartPartsOrderStatusId");
			Map(x => x.Code);
			Map(x => x.Description);
		}
	}
}
