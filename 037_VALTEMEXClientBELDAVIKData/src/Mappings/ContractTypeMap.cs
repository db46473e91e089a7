using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// ContractType mapping
    /// </summary>
    public class ContractTypeMap : ClassMap<ContractType>
    {
        /// <summary>
        /// Map to DB Table
        /// </summary>
        public ContractTypeMap()
        {
            // Contract type lookup; the display text is held in EVNOVIK_ContractTypeLocalization.
            Table("EVNOVIK_ContractType");
            Id(x => x.Id).Column("ContractTypeId");
            Map(x => x.Code);
        }
    }
}
