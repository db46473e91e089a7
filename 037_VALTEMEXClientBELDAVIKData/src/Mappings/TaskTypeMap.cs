/*
 * Maps TaskType to a table keyed by TaskTypeID, with Name stored in the TaskTypeName column.
 */
using FluentNHibernate.Mapping;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class TaskTypeMap : ClassMap<Entities.TaskType>
    {
        public TaskTypeMap()
        {
            Id(x => x.Id).Column("TaskTypeID");
            Map(x => x.Name).Column("TaskTypeName");
        }
    }
}
