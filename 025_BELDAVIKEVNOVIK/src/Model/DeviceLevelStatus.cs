/*
 * Device status values, each with a Description attribute carrying its display text. All covers
 * every device, and Ellipsis stands for not started or in progress.
 */
using System.ComponentModel;

namespace BELDAVIK.EVNOVIK.Model
{
    public enum DeviceLevelStatus
    {
        [Description("All devices")]
        All,
        [Description("Not Started or In progress")]
        Ellipsis,
        [Description("Device Complete")]
        Valid,
        [Description("Device cannot be serviced because of a validation error")]
        Invalid,
        [Description("Device has not been fully serviced on a previous assignment")]
        Incomplete,
        [Description("Device has already been fully serviced on a previous assignment")]
        AlreadyCompleted
    }
}
