using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Holds only the code. Descriptions come from the EVNOVIK_ContractTypeLocalization rows.
    /// </summary>
    public class ContractTypeMap : ClassMap<ContractType>
    {
        public ContractTypeMap()
        {
            Table("EVNOVIK_ContractType");
            Id(x => x.Id).Column("ContractTypeId");
            // With no column given, the column name is taken from the property name.
            Map(x => x.Code);
            
        }
    }

}
