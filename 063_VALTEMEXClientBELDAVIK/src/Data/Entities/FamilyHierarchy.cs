/*
 * Named node whose Parent points to another node of the same kind, so nodes chain upward. This
 * class sets no rule on that chain.
 */
#region Using Statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class FamilyHierarchy : DataEntityBase<IFamilyHierarchy>, IFamilyHierarchy
    {
        public virtual string Name { get; set; }
        public virtual IFamilyHierarchy Parent { get; set; }
    }
}
