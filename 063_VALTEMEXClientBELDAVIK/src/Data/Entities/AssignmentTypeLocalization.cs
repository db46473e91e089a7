/*
 * Holds the description of one assignment type in one language. It points to both through
 * interface-typed references that default to null.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class AssignmentTypeLocalization : DataEntityBase<IAssignmentTypeLocalization>, IAssignmentTypeLocalization
    {
        public virtual ILanguage Language { get; set; }
        public virtual string Description { get; set; }
        public virtual IAssignmentType AssignmentType { get; set; }
    }

}
