using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Provides functionality to allow our ContractServiceIObject entity class
    /// to interact with the database  
    /// </summary>
    public class ContractServiceIObjectMap : ClassMap<ContractServiceIObject>
    {
        /// <summary>
        /// Constructor - Registers the mappings
        /// </summary>
        public ContractServiceIObjectMap()
        {
            //base
            Table("EVNOVIK_ContractServiceIObject");

            // Each item row points to its service sub-type through SSTId, the column the sub-type
            // collection uses as its key.
            Id(x => x.Id).Column("ServiceIObjectId");
            Map(x => x.InsuranceIndicator);
            Map(x => x.SerialNumber);
            Map(x => x.iObjectId);
            Map(x => x.LineItemId);
            // Laziness.False loads the sub-type with the item instead of a proxy, so it can be
            // read after the session ends.
            References(x => x.ServiceSubType).Column("SSTId").LazyLoad(Laziness.False);
        }
    }
}
