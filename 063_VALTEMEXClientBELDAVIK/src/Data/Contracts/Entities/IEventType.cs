/*
 * Declares an event type entity that carries only a name.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IEventType : IEntity, IEntity<IEventType>
    {
        string Name { get; set; }
    }
}
