/*
 * Localized priority text; every member comes from the localization base class.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ContractChangePriorityLocalization : EntityLocalizationBase<IContractChangePriority>
    {
    }
}
