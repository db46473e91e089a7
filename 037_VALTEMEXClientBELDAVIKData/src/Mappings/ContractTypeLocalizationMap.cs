using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Class for ContractType localization class mapping
    /// </summary>
    public class ContractTypeLocalizationMap : ClassMap<ContractTypeLocalization>
    {
        /// <summary>
        /// Map to DB Table
        /// </summary>
        public ContractTypeLocalizationMap()
        {
            // Localized descriptions of contract types, one row per contract type and language.
            Table("EVNOVIK_ContractTypeLocalization");
            Id(x => x.Id).Column("ContractTypeLocalizationId");
            // The ContractTypeId column must match the key column used in ContractTypeMap.
            References(x => x.LocalizedEntity).Column("ContractTypeId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
