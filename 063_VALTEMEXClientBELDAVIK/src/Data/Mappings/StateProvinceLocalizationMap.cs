/*
 * Maps StateProvinceLocalization rows, each giving the Description for one state or province in
 * one language.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
	public class StateProvinceLocalizationMap : ClassMap<StateProvinceLocalization>
	{
        public StateProvinceLocalizationMap()
		{
            Table("StateProvinceLocalization");

			Id(x => x.Id).Column("StateProvinceLocalizationId");
			// StateProvinceId and LanguageId are many-to-one keys loaded as entities.
			References(x => x.StateProvince).Column("StateProvinceId");
			References(x => x.Language).Column("LanguageId");
			Map(x => x.Description);
		}
	}
}
