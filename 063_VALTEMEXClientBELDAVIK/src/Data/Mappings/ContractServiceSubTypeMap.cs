using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Provides functionality to allow our ContractServiceSubType entity class
    /// to interact with the database  
    /// </summary>
    public class ContractServiceSubTypeMap : ClassMap<ContractServiceSubType>
    {
        /// <summary>
        /// Constructor - Registers the mappings
        /// </summary>
        public ContractServiceSubTypeMap()
        {
            //base
            Table("EVNOVIK_ContractServiceSubType");

            Id(x => x.Id).Column("SSTId");
            Map(x => x.SSTCode);
            Map(x => x.Description);
            Map(x => x.ItemCategory);
            References(x => x.ServicePlan).Column("ServicePlanId").LazyLoad(Laziness.False);
            // Inverse makes each item's ServiceSubType reference write SSTId; removing an item
            // from this list deletes its row, and the items load eagerly with the sub-type.
            HasMany(x => x.IObjects).Inverse().KeyColumn("SSTId").Cascade.AllDeleteOrphan().Not.KeyNullable().Not.LazyLoad();
        }
    }
}
