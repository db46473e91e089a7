/*
 * A service sub-type with a code, a description and an Order integer, plus three boolean flags:
 * BreakFixEnabled, Hourly and CanBeAddedToPostPaid.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IServiceSubType : IEntity<IServiceSubType>, IValidate
    {
        string Code { get; set; }

        string Description { get; set; }

        bool BreakFixEnabled { get; set; }

        int Order { get; set; }

        bool Hourly { get; set; }

        bool CanBeAddedToPostPaid { get; set; }
    }
}
