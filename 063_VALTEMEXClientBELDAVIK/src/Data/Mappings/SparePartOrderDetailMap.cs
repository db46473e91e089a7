/*
 * Maps a spare part order line onto the order-to-part link table, with quantity and completion
 * fields; its tracking numbers load eagerly with it and are saved or deleted alongside it.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="SparePartOrderDetail"/> entity and EVNOVIK_SparePartOrder_SparePart database table.
	/// </summary>
	public class SparePartOrderDetailMap : ClassMap<SparePartOrderDetail>
	{
		public SparePartOrderDetailMap()
		{
			Table("EVNOVIK_SparePartOrder_SparePart");

			Id(x => x.Id).Column("OrderDetailsId");
			Map(x => x.Quantity);
			References(x => x.Order).Column("SparePartOrderId");
			References(x => x.SparePart).Column("SparePartId");
			Map(x => x.PartOrderId);
			Map(x => x.SSTCode);
			Map(x => x.IsCompleted);
			Map(x => x.CompletionDate);

			// Inverse means each tracking number row sets OrderDetailsId itself; removing one from
			// this list deletes it.
			HasMany(x => x.TrackingNumbers)
				.Inverse()
				.KeyColumn("OrderDetailsId")
				.Cascade.AllDeleteOrphan()
				.Not.KeyNullable()
				.Not.LazyLoad();
		}
	}
}
