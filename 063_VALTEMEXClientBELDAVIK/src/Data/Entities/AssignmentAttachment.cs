/*
 * Describes a file attached to an assignment: its owning assignment, its attachment type, a name,
 * a separate system name, a path and a size. Only metadata is held here, whereas
 * SalesLeadAttachment stores the file bytes themselves.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Client.BELDAVIK.Data.Entities.Base;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Database;
using VALTEMEX.Data.Core.DependencyInjection;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Data.Core.Model;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentAttachment : DataEntityBase<IAssignmentAttachment>, IAssignmentAttachment
    {
        public virtual IAssignment Assignment { get; set; }
        /// <summary>
        /// Size is held as a double, and no unit is fixed here.
        /// </summary>
        public virtual double FileSize { get; set; }
        public virtual string FilePath { get; set; }
        public virtual string Name { get; set; }
        public virtual string SystemName { get; set; }
        public virtual IAssignmentAttachmentType AssignmentAttachmentType { get; set; }
    }

}
