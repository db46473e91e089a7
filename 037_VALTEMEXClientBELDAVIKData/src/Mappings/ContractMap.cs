using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Class for contract mapping
    /// </summary>
    public class ContractMap : ClassMap<Contract>
    {
        /// <summary>
        /// Mapping of Contract to table EVNOVIK_Contract
        /// </summary>
        public ContractMap()
        {
            // A contract cascades all operations to its service plans, which in turn cascade to
            // their dates and SSTs.
            Table("EVNOVIK_Contract");
            Id(x => x.Id).Column("ContractId");
            Map(x => x.SAPContractId);
            Map(x => x.AssignmentId);
            Map(x => x.ReceivedDate);
            // Inverse, so every plan must reference this contract before flush; removing a plan
            // from the collection deletes it.
            HasMany(x => x.ServicePlans).Inverse().KeyColumn("ContractID").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }
}
