/*
 * A cacheable service sub-status with a name, an integer priority, a SAPZCode string and flags for
 * the serviced and completed states.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface IServiceSubStatus : IEntity<IServiceSubStatus>, ICacheable
    {
        bool IsServiced { get; set; }

        bool IsCompleted { get; set; }

        string SAPZCode { get; set; }

        int Priority { get; set; }

        string Name { get; set; }
    }
}
