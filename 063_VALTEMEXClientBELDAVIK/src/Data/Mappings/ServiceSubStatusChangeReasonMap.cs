using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="ServiceSubStatusChangeReason"/> entity and EVNOVIK_ServiceSubStatusChangeReason database table.
	/// </summary>
	public class ServiceSubStatusChangeReasonMap : ClassMap<ServiceSubStatusChangeReason>
	{
		public ServiceSubStatusChangeReasonMap()
		{
			Table("EVNOVIK_ServiceSubStatusChangeReason");
			Id(x => x.Id).Column("ServiceSubStatusChangeReasonId");
			// Code maps to a column named Code; renaming the property renames the expected column.
			Map(x => x.Code);
		}
	}
}
