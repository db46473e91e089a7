using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Provides functionality to allow our ContractTargetDate entity class
    /// to interact with the database  
    /// </summary>
    public class ContractTargetDateMap : ClassMap<ContractTargetDate>
    {
        /// <summary>
        /// Constructor - Registers the mappings
        /// </summary>
        public ContractTargetDateMap()
        {
            //Base
            Table("EVNOVIK_ContractTargetDate");

            Id(x => x.Id).Column("TargetDateId");
            // TargetDate is stored in a column named Date, not the property name, so the Column
            // call must stay when renaming either.
            Map(x => x.TargetDate).Column("Date");
            References(x => x.ServicePlan).Column("ServicePlanId");
        }
    }
}
