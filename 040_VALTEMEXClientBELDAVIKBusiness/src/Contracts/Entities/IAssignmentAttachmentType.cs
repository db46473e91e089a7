/*
 * Declares a kind of assignment attachment identified by a code, with a source and a description;
 * IAssignmentAttachment points to it.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Contract of the AssignmentAttachmentType entity.
    /// </summary>
    public interface IAssignmentAttachmentType : IEntity<IAssignmentAttachmentType>, IValidate
    {
        string Code { get; set; }
        string Source { get; set; }
        string Description { get; set; }
    }
}
