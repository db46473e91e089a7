/*
 * Names a hierarchy node whose Parent is another IFamilyHierarchy, so nodes nest.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IFamilyHierarchy : IEntity, IEntity<IFamilyHierarchy>
    {
        string Name { get; set; }
        IFamilyHierarchy Parent { get; set; }
    }
}
