/*
 * Translated description of a contract change priority for one language, built on the localization
 * base.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractChangePriorityLocalization : EntityLocalizationBase<IContractChangePriority> { }
}
