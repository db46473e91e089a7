/*
 * Lookup row for an assignment state, a Code with a Description, referenced from
 * Assignment.AssignmentStatus.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentStatus : DataEntityBase<IAssignmentStatus>, IAssignmentStatus
    {
        #region Constructors

        /// <summary>
        /// Adds nothing to the base constructor; Code and Description start null.
        /// </summary>
        public AssignmentStatus()
            : base()
        {
        }

        #endregion

        #region Properties

        public virtual string Code { get; set; }

        public virtual string Description { get; set; }

        #endregion
    }
}
