/*
 * Localization of an attachment type that repeats the Source field alongside the localized data
 * and the type reference.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IAssignmentAttachmentTypeLocalization : ILocalization, IEntity, IEntity<IAssignmentAttachmentTypeLocalization>
    {
        string Source { get; set; }
        IAssignmentAttachmentType AssignmentAttachmentType { get; set; }
    }
}
