using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// ContractChangeType mapping
    /// </summary>
    public class ContractChangeTypeMap : ClassMap<ContractChangeType>
    {
        /// <summary>
        /// Map to DB Table
        /// </summary>
        public ContractChangeTypeMap()
        {
            // Contract change type lookup; the display text is held in
            // EVNOVIK_ContractChangeTypeLocalization.
            Table("EVNOVIK_ContractChangeType");
            Id(x => x.Id).Column("ContractChangeTypeId");
            Map(x => x.Code);
        }
    }
}
