/*
 * Contract for a cacheable entity holding only an event type's name.
 */
using VALTEMEX.Core;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IEventType : IEntity<IEventType>, ICacheable
    {
        // Name
        string Name { get; set; }
    }
}
