/*
 * Localization record for IServiceSubStatusChangeReason, with every member taken from
 * EntityLocalizationBase.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ServiceSubStatusChangeReasonLocalization : EntityLocalizationBase<IServiceSubStatusChangeReason>
    {

    }
}
