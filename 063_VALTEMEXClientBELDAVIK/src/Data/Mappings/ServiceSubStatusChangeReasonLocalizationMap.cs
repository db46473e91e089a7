/*
 * Tells FluentNHibernate how each localized description of a sub-status change reason is stored:
 * one row per reason and language, with its own key and a text column.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	/// <summary>
	/// The mapping class between <see cref="ServiceSubStatusChangeReasonLocalization"/> entity and EVNOVIK_ServiceSubStatusChangeReasonLocalization database table.
	/// </summary>
	public class ServiceSubStatusChangeReasonLocalizationMap : ClassMap<ServiceSubStatusChangeReasonLocalization>
	{
		public ServiceSubStatusChangeReasonLocalizationMap()
		{
			Table("EVNOVIK_ServiceSubStatusChangeReasonLocalization");
			Id(x => x.Id).Column("ServiceSubStatusChangeReasonLocalizationId");
			// Many-to-one link whose foreign key column is named after the reason table's key, not
			// the property.
			References(x => x.LocalizedEntity).Column("ServiceSubStatusChangeReasonId");
			References(x => x.Language).Column("LanguageId");
			Map(x => x.Description);
		}
	}
}
