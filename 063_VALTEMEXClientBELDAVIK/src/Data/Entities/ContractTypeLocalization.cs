/*
 * Localization record for IContractType; its members all come from EntityLocalizationBase.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractTypeLocalization : EntityLocalizationBase<IContractType>
    {
    }
}
