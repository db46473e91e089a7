/*
 * Persistent lookup entity with a code and a description, exposed through its contract interface
 * by the shared entity base.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentSubStatus : DataEntityBase<IAssignmentSubStatus>, IAssignmentSubStatus
    {
        public virtual string Code { get; set; }

        public virtual string Description { get; set; }
    }
}
