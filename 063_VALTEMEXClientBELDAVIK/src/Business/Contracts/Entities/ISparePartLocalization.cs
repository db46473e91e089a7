/*
 * Pairs one spare part with one language and holds the description text used for that language.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ISparePartLocalization : IEntity<ISparePartLocalization>, IValidate
    {
        ILanguage Language { get; set; }
        string Description { get; set; }
        ISparePart SparePart { get; set; }
    }
}
