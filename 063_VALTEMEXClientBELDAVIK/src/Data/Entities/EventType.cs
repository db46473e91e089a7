/*
 * Lookup entity that names a kind of service event. ServiceEvent refers to it through IEventType.
 */
#region Using Statements

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class EventType : DataEntityBase<IEventType>, IEventType
    {
        public virtual string Name { get; set; }
    }
}
