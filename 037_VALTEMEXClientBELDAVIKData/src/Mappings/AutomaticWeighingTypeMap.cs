/*
 * Maps the weighing type to its table with only an Id and a Code; its descriptions sit in the
 * localization table.
 */
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AutomaticWeighingTypeMap : ClassMap<AutomaticWeighingType>
    {
        public AutomaticWeighingTypeMap()
        {
            Table("AutomaticWeighingType");
            Id(x => x.Id).Column("AutomaticWeighingTypeID");
            Map(x => x.Code);
        }
    }
}
