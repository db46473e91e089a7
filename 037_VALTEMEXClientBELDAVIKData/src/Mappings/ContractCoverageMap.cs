using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Mapping for entity <see cref="ContractCoverage"/>
    /// </summary>
    public class ContractCoverageMap : ClassMap<ContractCoverage>
    {
        /// <summary>
        /// Contract coverage code table, with no EVNOVIK_ prefix.
        /// </summary>
        public ContractCoverageMap()
        {
            Table("ContractCoverage");
            Id(x => x.Id).Column("ContractCoverageID");
            Map(x => x.Code);
        }
    }
}
