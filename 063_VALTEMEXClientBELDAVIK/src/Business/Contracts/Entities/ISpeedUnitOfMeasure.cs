/*
 * A cacheable speed unit of measure that carries only a name.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Derectives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ISpeedUnitOfMeasure : IEntity<ISpeedUnitOfMeasure>, ICacheable
    {
        string Name { get; set; }
    }
}
