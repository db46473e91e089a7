/*
 * Maps a description of a contract type in one language to the EVNOVIK_ContractTypeLocalization
 * table. The contract type row keeps only its code.
 */
using FluentNHibernate.Mapping;
using System.Diagnostics.CodeAnalysis;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractTypeLocalizationMap : ClassMap<ContractTypeLocalization>
    {
        public ContractTypeLocalizationMap()
        {
            Table("EVNOVIK_ContractTypeLocalization");
            Id(x => x.Id).Column("ContractTypeLocalizationId");
            // Many localization rows can reference the same contract type through ContractTypeId,
            // one for each language.
            References(x => x.LocalizedEntity).Column("ContractTypeId");
            Map(x => x.Description);
            References(x => x.Language).Column("LanguageId");
        }
    }
}
