using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractCoverageMap : ClassMap<ContractCoverage>
    {
        public ContractCoverageMap()
        {
            // Coverage codes live in ContractCoverage, a table without the EVNOVIK_ prefix.
            Table("ContractCoverage");
            Id(x => x.Id).Column("ContractCoverageID");
            Map(x => x.Code);
        }
    }
}
