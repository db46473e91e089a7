/*
 * File attached to an assignment, recorded by display name, system name, path, size as a double,
 * attachment type and a checksum string.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAssignmentAttachment : IEntity, IEntity<IAssignmentAttachment>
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
