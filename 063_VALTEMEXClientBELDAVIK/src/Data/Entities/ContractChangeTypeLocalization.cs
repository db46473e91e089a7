/*
 * Localization record for IContractChangeType; its members all come from EntityLocalizationBase.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractChangeTypeLocalization : EntityLocalizationBase<IContractChangeType>
    {
    }
}
