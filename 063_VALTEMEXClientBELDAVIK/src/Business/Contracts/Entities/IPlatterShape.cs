/*
 * Contract for a cacheable entity holding only a platter shape name.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IPlatterShape : IEntity<IPlatterShape>, ICacheable
    {
        string Name { get; set; }
    }
}
