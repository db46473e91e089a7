/*
 * Gives the description and source text of one attachment type in one language. The type and the
 * language are linked by interface references that remain null until they are set.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentAttachmentTypeLocalization : DataEntityBase<IAssignmentAttachmentTypeLocalization>, IAssignmentAttachmentTypeLocalization
    {
        public virtual ILanguage Language { get; set; }
        public virtual string Description { get; set; }
        public virtual string Source { get; set; }
        public virtual IAssignmentAttachmentType AssignmentAttachmentType { get; set; }
    }

}
