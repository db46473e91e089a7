using BELDAVIK.EVNOVIK.Core.Attributes;

namespace BELDAVIK.EVNOVIK.Core.Client.Business
{
    /// <summary>Assignment statuses by their reference-data code (IAssignmentStatus.Code).</summary>
    public enum AssignmentStatus
    {
        [Code("I")] Initial,
        [Code("N")] New,
        [Code("M")] MeetingComplete,
        [Code("C")] Complete
    }

    /// <summary>Assignment types by their reference-data code (IAssignmentType.Code).</summary>
    public enum AssignmentType
    {
        [Code("Z520")] Unplanned,
        [Code("Z530")] Planned,
        [Code("Z540")] PrepaidPlanned
    }
}
