/*
 * Maps localized contract change priority descriptions, each with its own Id and a language link.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractChangePriorityLocalizationMap : ClassMap<ContractChangePriorityLocalization>
    {
        public ContractChangePriorityLocalizationMap()
        {
            Table("EVNOVIK_ContractChangePriorityLocalization");
            Id(x => x.Id).Column("ContractChangePriorityLocalizationId");
            // The link to the priority sits on LocalizedEntity, stored in
            // ContractChangePriorityId.
            References(x => x.LocalizedEntity).Column("ContractChangePriorityId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
