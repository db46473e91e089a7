/*
 * Maps a contract to EVNOVIK_Contract. Its service plans load eagerly and are saved or deleted
 * together with the contract.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractMap : ClassMap<Contract>
    {
        public ContractMap()
        {
            Table("EVNOVIK_Contract");
            Id(x => x.Id).Column("ContractId");
            Map(x => x.SAPContractId);
            Map(x=>x.AssignmentId);
            Map(x => x.ReceivedDate);
            // Because the list is inverse, the plan's own Contract reference writes ContractID.
            // AllDeleteOrphan deletes a plan's row once it is removed from this list.
            HasMany(x => x.ServicePlans).Inverse().KeyColumn("ContractID").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }

}
