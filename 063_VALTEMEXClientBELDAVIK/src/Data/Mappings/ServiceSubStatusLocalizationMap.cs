using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="ServiceSubStatusLocalization"/> entity and ServiceSubStatusLocalization database table.
	/// </summary>
	public class ServiceSubStatusLocalizationMap : ClassMap<ServiceSubStatusLocalization>
	{
		public ServiceSubStatusLocalizationMap()
		{
			// This table has no EVNOVIK_ prefix, unlike the change reason tables.
			Table("ServiceSubStatusLocalization");
			Id(x => x.Id).Column("ServiceSubStatusLocalizationId");
			// Each row belongs to one sub-status and one language, giving one description per
			// pair.
			References(x => x.ServiceSubStatus).Column("ServiceSubStatusId");
			References(x => x.Language).Column("LanguageId");
			Map(x => x.Description);
		}
	}
}
