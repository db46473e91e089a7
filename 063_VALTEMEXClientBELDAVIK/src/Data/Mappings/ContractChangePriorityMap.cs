using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Maps the details of our ContractChangePriority entity clase to the 
    /// database 
    /// </summary>
    public class ContractChangePriorityMap : ClassMap<ContractChangePriority>
    {

        /// <summary>
        /// Registers the mappings
        /// </summary>
        public ContractChangePriorityMap()
        {
            //base
            Table("EVNOVIK_ContractChangePriority");

            // Only the key and Code are mapped here; descriptions live in the localization table,
            // which references this key.
            Id(x => x.Id).Column("ContractChangePriorityId");
            Map(x => x.Code);
        }
    }
}
