/*
 * Declares a cacheable, named platter shape that IEccentricity refers to.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface IPlatterShape : IEntity<IPlatterShape>, ICacheable
    {
        string Name
        {
            get; set;
        }
    }
}
