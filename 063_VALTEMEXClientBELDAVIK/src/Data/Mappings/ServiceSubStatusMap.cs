using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="ServiceSubStatus"/> entity and ServiceSubStatus database table.
	/// </summary>
	public class ServiceSubStatusMap : ClassMap<ServiceSubStatus>
	{
		public ServiceSubStatusMap()
		{
			Table("ServiceSubStatus");

			Id(x => x.Id).Column("ServiceSubStatusId");
			Map(x => x.IsServiced);
			Map(x => x.IsCompleted);
			Map(x => x.SAPZCode);
			Map(x => x.Priority);
			// The Name property reads the Description column, so renaming the property leaves the
			// column binding unchanged.
			Map(x => x.Name).Column("Description");
		}
	}
}
