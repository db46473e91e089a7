/*
 * Maps Class entities with a ClassID key and a ClassName column; with no Table call,
 * FluentNHibernate's default naming convention picks the table name.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="Class"/>
    /// </summary>
    public class ClassMap : ClassMap<Class>
    {
        public ClassMap()
        {
            Id(x => x.Id).Column("ClassID");
            Map(x => x.Name).Column("ClassName");
        }
    }
}
