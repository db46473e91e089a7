/*
 * Maps per-language descriptions of contract coverages to ContractCoverageLocalization, with no
 * EVNOVIK_ prefix; each row references a ContractCoverage and a Language through foreign keys, so
 * one coverage can have text in several languages.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="ContractCoverageLocalization"/>
    /// </summary>
    public class ContractCoverageLocalizationMap : ClassMap<ContractCoverageLocalization>
    {
        public ContractCoverageLocalizationMap()
        {
            Table("ContractCoverageLocalization");
            Id(x => x.Id).Column("ContractCoverageLocalizationID");
            References(x => x.ContractCoverage).Column("ContractCoverageID");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageID");
        }
    }
}
