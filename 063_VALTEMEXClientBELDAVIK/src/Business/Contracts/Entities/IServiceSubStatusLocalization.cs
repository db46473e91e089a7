/*
 * Pairs one service sub-status with one language and holds the description text used for that
 * language.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IServiceSubStatusLocalization : IEntity<IServiceSubStatusLocalization>, IValidate
    {
        IServiceSubStatus ServiceSubStatus { get; set; }

        ILanguage Language { get; set; }

        string Description { get; set; }
    }
}
