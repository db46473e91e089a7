/*
 * Maps the contract change priority's Id and Code to table EVNOVIK_ContractChangePriority.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractChangePriorityMap : ClassMap<ContractChangePriority>
    {
        public ContractChangePriorityMap()
        {
            Table("EVNOVIK_ContractChangePriority");
            Id(x => x.Id).Column("ContractChangePriorityId");
            Map(x => x.Code);
        }
    }
}
