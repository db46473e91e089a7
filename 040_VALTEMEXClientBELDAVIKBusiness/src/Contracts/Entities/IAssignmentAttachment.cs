/*
 * Declares a file attached to an assignment: its size, path, display and system names, attachment
 * type and a checksum string, with a reference back to the owning assignment.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the AssignmentAttachment entity.
    /// </summary>
    public interface IAssignmentAttachment : IEntity<IAssignmentAttachment>, IValidate
    {
        IAssignment Assignment { get; set; }
        double FileSize { get; set; }
        string FilePath { get; set; }
        string Name { get; set; }
        string SystemName { get; set; }
        IAssignmentAttachmentType AssignmentAttachmentType { get; set; }
        string CheckSumValue { get; set; }
    }
}
