/*
 * Persisted lookup entry for assignment sub-statuses, holding a code and a description on top of
 * the shared data entity base.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentSubStatus : DataEntityBase<IAssignmentSubStatus>, IAssignmentSubStatus
    {
        public virtual string Code { get; set; }

        public virtual String Description { get; set; }
    }
}
