/*
 * Maps RangeType as an id, a name and NumberOfRanges. The id and name columns carry a RangeType
 * prefix, and DeviceWeighingConfiguration links here by RangeTypeID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class RangeTypeMap : ClassMap<RangeType>
    {
        public RangeTypeMap()
        {
            Id(x => x.Id).Column("RangeTypeID");

            Map(x => x.Name).Column("RangeTypeName");
            Map(x => x.NumberOfRanges);
        }
    }
}
