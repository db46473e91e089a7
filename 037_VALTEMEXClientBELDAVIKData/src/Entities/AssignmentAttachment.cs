/*
 * Describes one file attached to an assignment: the owning assignment, a display name and a system
 * name, a path, a size, an attachment type and a checksum string. Size and checksum are stored as
 * given; nothing here computes or compares them.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentAttachment
        : DataEntityBase<IAssignmentAttachment>
        , IAssignmentAttachment
    {
        #region Properties

        /// <summary>
        /// Several attachments can reference the same assignment through this link.
        /// </summary>
        public virtual IAssignment Assignment
        {
            get;
            set;
        }

        /// <summary>
        /// A double, so fractional values are allowed; the unit is not fixed here.
        /// </summary>
        public virtual double FileSize
        {
            get;
            set;
        }

        public virtual string FilePath
        {
            get;
            set;
        }

        public virtual string Name
        {
            get;
            set;
        }

        public virtual string SystemName
        {
            get;
            set;
        }

        public virtual IAssignmentAttachmentType AssignmentAttachmentType
        {
            get;
            set;
        }

        public virtual string CheckSumValue
        {
            get;
            set;
        }

        #endregion
    }
}
