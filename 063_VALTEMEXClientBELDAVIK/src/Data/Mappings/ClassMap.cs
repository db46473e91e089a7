/*
 * Maps Class entities, with ClassID as the identifier and the Name property stored in the
 * ClassName column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ClassMap : ClassMap<Class>
    {
        public ClassMap()
        {
            // With no Table call, the table name comes from FluentNHibernate conventions, which by
            // default use the entity name.
            Id(x => x.Id).Column("ClassID");
            Map(x => x.Name).Column("ClassName");
        }
    }
}
