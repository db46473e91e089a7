/*
 * Contract for a cacheable entity holding only a family name.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IFamily : IEntity<IFamily>, ICacheable
    {
        string Name { get; set; }
    }
}
