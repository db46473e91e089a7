/*
 * Fluent NHibernate mapping of TaskType: Id to column TaskTypeID and Name to TaskTypeName.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class TaskTypeMap : ClassMap<TaskType>
    {
        public TaskTypeMap()
        {
            Id(x => x.Id).Column("TaskTypeID");
            Map(x => x.Name).Column("TaskTypeName");
        }
    }
}
