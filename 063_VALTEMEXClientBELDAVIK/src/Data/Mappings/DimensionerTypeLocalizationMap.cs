/*
 * Maps per-language descriptions of dimensioner types, and the composite key of type and language
 * allows at most one Description for each pair.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class DimensionerTypeLocalizationMap : ClassMap<DimensionerTypeLocalization>
	{
		public DimensionerTypeLocalizationMap()
		{
			Table("DimensionerTypeLocalization");

			CompositeId()
				.KeyReference(x => x.DimensionerType, "DimensionerTypeId")
				.KeyReference(x => x.Language, "LanguageId");
			Map(x => x.Description);
		}
	}
}
