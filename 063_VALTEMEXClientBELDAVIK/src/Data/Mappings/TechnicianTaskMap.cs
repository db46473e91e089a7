/*
 * Maps TechnicianTask without a Table call, storing name, type, file path, result, ErrorOccurred
 * and Complete.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class TechnicianTaskMap : ClassMap<TechnicianTask>
	{
        public TechnicianTaskMap()
		{
			// Assigned means NHibernate generates no key, so Id must be set before saving.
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
