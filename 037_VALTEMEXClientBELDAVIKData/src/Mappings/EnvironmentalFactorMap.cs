/*
 * Maps an environmental factor whose key is its string Code.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class EnvironmentalFactorMap : ClassMap<EnvironmentalFactor>
    {
        public EnvironmentalFactorMap()
        {
            Table("EnvironmentalFactor");
            // AnsiString maps Code as a non-Unicode string column.
            Id(x => x.Code).Column("Code").CustomType("AnsiString");
        }
    }
}
