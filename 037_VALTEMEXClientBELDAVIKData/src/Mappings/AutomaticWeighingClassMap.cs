/*
 * Maps the weighing class entity to table AutomaticWeighingClass, with its Id in
 * AutomaticWeighingClassID.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class AutomaticWeighingClassMap : ClassMap<AutomaticWeighingClass>
    {
        public AutomaticWeighingClassMap()
        {
            Table("AutomaticWeighingClass");
            Id(x => x.Id).Column("AutomaticWeighingClassID");
            // The Name property is stored in column ClassName.
            Map(x => x.Name).Column("ClassName");
        }
    }
}
