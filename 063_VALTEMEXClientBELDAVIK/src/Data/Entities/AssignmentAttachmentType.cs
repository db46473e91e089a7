/*
 * Defines a kind of assignment attachment by code, source and description.
 * AssignmentAttachmentTypeLocalization references it to supply per-language description and source
 * text.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentAttachmentType : DataEntityBase<IAssignmentAttachmentType>, IAssignmentAttachmentType
    {
        public virtual string Code { get; set; }
        public virtual string Source { get; set; }
        public virtual string Description { get; set; }
    }

}
