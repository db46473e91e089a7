/*
 * Maps per-language StateProvince descriptions to the StateProvinceLocalization table. Each row is
 * many-to-one with a StateProvince through StateProvinceId and with a Language through LanguageId,
 * and it holds the Description text.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    using FluentNHibernate.Mapping;
    using VALTEMEX.Client.BELDAVIK.Data.Entities;

    public class StateProvinceLocalizationMap : ClassMap<StateProvinceLocalization>
    {
        public StateProvinceLocalizationMap()
        {
            this.Table("StateProvinceLocalization");
            Id(x => x.Id).Column("StateProvinceLocalizationId");
            References(x => x.StateProvince).Column("StateProvinceId");
            References(x => x.Language).Column("LanguageId");
            Map(x => x.Description);
        }
    }
}
