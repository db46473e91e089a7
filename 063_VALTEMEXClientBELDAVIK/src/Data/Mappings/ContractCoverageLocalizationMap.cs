/*
 * Maps per-language descriptions of contract coverages, tying each row to one ContractCoverage and
 * one Language through many-to-one references.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractCoverageLocalizationMap : ClassMap<ContractCoverageLocalization>
    {
        public ContractCoverageLocalizationMap()
        {
            // Unlike the break-fix tables, this table name carries no EVNOVIK_ prefix.
            Table("ContractCoverageLocalization");
            Id(x => x.Id).Column("ContractCoverageLocalizationID");
            // ContractCoverageID is the foreign key to the coverage entity that
            // ContractCoverageMap maps.
            References(x => x.ContractCoverage).Column("ContractCoverageID");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageID");
        }
    }
}
