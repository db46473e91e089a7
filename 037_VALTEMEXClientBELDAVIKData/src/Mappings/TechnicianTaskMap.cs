/*
 * Maps TechnicianTask to a table whose name comes from Fluent NHibernate's default or configured
 * conventions. The task's name, type, file path and result, plus its ErrorOccurred and Complete
 * flags, are stored in explicitly named columns.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using FluentNHibernate.Mapping;
    using VALTEMEX.Client.BELDAVIK.Data.Entities;
    using System;

    public class TechnicianTaskMap : ClassMap<TechnicianTask>
    {
        public TechnicianTaskMap()
        {
            // Assigned means NHibernate generates no id, so callers must set Id before saving a
            // task.
            Id(x => x.Id).Column("TechnicianTaskID").GeneratedBy.Assigned();
            Map(x => x.Name).Column("TechnicianTaskName");
            Map(x => x.Type).Column("Type");
            Map(x => x.FilePath).Column("FilePath");
            Map(x => x.Result).Column("Result");
            Map(x => x.ErrorOccurred).Column("ErrorOccurred");
            Map(x => x.Complete).Column("Complete");
        }
    }
}
