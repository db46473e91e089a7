/*
 * Pairs one service hierarchy with one language and holds the description text shown for that
 * language.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IServiceHierarchyLocalization : IEntity<IServiceHierarchyLocalization>, IValidate
    {
        IServiceHierarchy ServiceHierarchy { get; set; }

        ILanguage Language { get; set; }
        string Description { get; set; }
    }
}
