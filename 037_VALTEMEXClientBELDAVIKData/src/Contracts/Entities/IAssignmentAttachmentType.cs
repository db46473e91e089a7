/*
 * Attachment type lookup entry keyed by Code, with a Source and a Description.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAssignmentAttachmentType : IEntity, IEntity<IAssignmentAttachmentType>
    {
        string Code { get; set; }
        string Source { get; set; }
        string Description { get; set; }
    }
}
