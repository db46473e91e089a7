/*
 * Maps the localized descriptions of contract change types to
 * EVNOVIK_ContractChangeTypeLocalization, with one row per change type and language, and links
 * each row to both by foreign key.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Class for ContractChangeType localization class mapping
    /// </summary>
    public class ContractChangeTypeLocalizationMap : ClassMap<ContractChangeTypeLocalization>
    {
        /// <summary>
        /// Map to DB Table
        /// </summary>
        public ContractChangeTypeLocalizationMap()
        {
            Table("EVNOVIK_ContractChangeTypeLocalization");
            Id(x => x.Id).Column("ContractChangeTypeLocalizationId");
            // LocalizedEntity is a many-to-one, so several language rows can point at the same
            // change type.
            References(x => x.LocalizedEntity).Column("ContractChangeTypeId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
