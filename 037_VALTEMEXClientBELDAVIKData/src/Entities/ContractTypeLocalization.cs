/*
 * Translated descriptions for contract types and contract change types, one row per entity and
 * language, both built on the localization base.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractTypeLocalization : EntityLocalizationBase<IContractType> { }
    public class ContractChangeTypeLocalization : EntityLocalizationBase<IContractChangeType> { }
}
