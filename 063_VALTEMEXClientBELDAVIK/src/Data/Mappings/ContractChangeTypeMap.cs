using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Holds only the code. Descriptions come from the EVNOVIK_ContractChangeTypeLocalization rows.
    /// </summary>
    public class ContractChangeTypeMap : ClassMap<ContractChangeType>
    {
        public ContractChangeTypeMap()
        {
            Table("EVNOVIK_ContractChangeType");
            Id(x => x.Id).Column("ContractChangeTypeId");
            // The column name defaults to the property name.
            Map(x => x.Code);
            
        }
    }

}
