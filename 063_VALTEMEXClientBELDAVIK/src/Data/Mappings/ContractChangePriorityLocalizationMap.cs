using VALTEMEX.Client.BELDAVIK.Data.Entities;
using FluentNHibernate.Mapping;


namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    /// <summary>
    /// Map the details of our ContractChangePriorityLocalizationMap entity clase to the
    /// database 
    /// </summary>
    public class ContractChangePriorityLocalizationMap : ClassMap<ContractChangePriorityLocalization>
    {
        /// <summary>
        /// Registers the mappings
        /// </summary>
        public ContractChangePriorityLocalizationMap()
        {
            //base
            Table("EVNOVIK_ContractChangePriorityLocalization");

            // Each row holds the Description of one priority in one language, keyed by
            // ContractChangePriorityId and LanguageId.
            Id(x => x.Id).Column("ContractChangePriorityLocalizationId");            
            // This column names the priority being translated, so a priority can have many
            // localization rows.
            References(x => x.LocalizedEntity).Column("ContractChangePriorityId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
