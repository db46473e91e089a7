/*
 * Defines an assignment type by code and description. Assignment references it, and
 * AssignmentTypeLocalization gives it per-language text.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentType : DataEntityBase<IAssignmentType>, IAssignmentType
    {
        public virtual string Code { get; set; }
        public virtual string Description { get; set; }
    }

}
