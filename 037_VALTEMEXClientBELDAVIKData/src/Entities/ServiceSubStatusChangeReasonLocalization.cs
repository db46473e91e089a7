/*
 * Localization entity for sub-status change reasons, with no members beyond the generic base.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceSubStatusChangeReasonLocalization : EntityLocalizationBase<IServiceSubStatusChangeReason>
    {
    }
}
