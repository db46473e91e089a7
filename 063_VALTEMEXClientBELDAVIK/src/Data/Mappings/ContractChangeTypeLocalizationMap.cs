/*
 * Maps a description of a contract change type in one language to the
 * EVNOVIK_ContractChangeTypeLocalization table. The change type row itself keeps only its code.
 */
using FluentNHibernate.Mapping;
using VALTEMEX.Client.BELDAVIK.Data.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Mappings
{
    public class ContractChangeTypeLocalizationMap : ClassMap<ContractChangeTypeLocalization>
    {
        public ContractChangeTypeLocalizationMap()
        {
            Table("EVNOVIK_ContractChangeTypeLocalization");
            Id(x => x.Id).Column("ContractChangeTypeLocalizationId");
            References(x => x.LocalizedEntity).Column("ContractChangeTypeId");
            Map(x => x.Description);
            // LanguageId is a many-to-one reference, so one language row is shared by every
            // description written in that language.
            References(x => x.Language).Column("LanguageId");
        }
    }
}
