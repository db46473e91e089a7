/*
 * Maps a spare part order status lookup, a code and a description, to
 * EVNOVIK_SparePartsOrderStatus, keyed by the SpartPartsOrderStatusId column as spelled.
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
