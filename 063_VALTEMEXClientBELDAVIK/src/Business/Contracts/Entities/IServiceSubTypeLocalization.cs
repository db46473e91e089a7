/*
 * Pairs one service sub-type with one language and holds the description text used for that
 * language.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IServiceSubTypeLocalization : IEntity<IServiceSubTypeLocalization>, IValidate
    {
        ILanguage Language { get; set; }

        string Description { get; set; }

        IServiceSubType ServiceSubType { get; set; }
    }
}
