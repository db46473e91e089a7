/*
 * Declares a named node whose Parent is another IFamilyHierarchy, so nodes can be linked upward
 * into a hierarchy.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    public interface IFamilyHierarchy : IEntity<IFamilyHierarchy>
    {
        string Name
        {
            get; set;
        }

        IFamilyHierarchy Parent
        {
            get; set;
        }
    }
}
