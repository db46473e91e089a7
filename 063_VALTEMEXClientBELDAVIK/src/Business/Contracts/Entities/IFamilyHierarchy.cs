/*
 * Contract for a named node whose Parent is another node of the same type.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IFamilyHierarchy : IEntity<IFamilyHierarchy>
    {
        string Name { get; set; }
        IFamilyHierarchy Parent { get; set; }
    }
}
