#region Namespaces
using NHibernate;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
    /// <summary>
    /// <b>Layered Service Component - Capability</b>
    /// Service capability methods used to aggregate data from the data DAC and provide capability level functions and properties.
    /// </summary>
    internal class EventTypeService : IEventTypeService {
        private readonly IDataAccessComponent _dac;

        /// <summary>
        /// Constructor expecting injection of dependencies
        /// </summary>
        /// <param name="dac">The data access component</param>
        public EventTypeService(IDataAccessComponent dac) {
            _dac = dac;
        }

        /// <summary>
        /// Gets all the Event Types
        /// </summary>
        /// <returns>A list of all Event Types</returns>
        public IList<IEventType> GetAllEventTypes() {
            using (var session = _dac.Open()) {
                // ToList runs the query inside the session, and the second list then holds the
                // results typed as IEventType.
                return session.Query<EventType>().Select(et => et).ToList().Cast<IEventType>().ToList();
            }
        }

        /// <summary>
        /// Gets an Event Type by its name
        /// </summary>
        public IEventType GetEventTypeByName(string eventTypeName) {
            using (var session = _dac.Open()) {
                // The name is matched exactly. The method returns null when none matches and the
                // first row when several share the name.
                return session.Query<EventType>().Where(m => m.Name == eventTypeName).FirstOrDefault();
            }
        }

        /// <summary>
        /// Only inserts. An event type whose name already exists is left unchanged, so repeated
        /// downloads of the same name add no duplicates.
        /// </summary>
        public void AddUpdateEventTypeDownload(string eventTypeName) {
            using (var session = _dac.Open()) {
                var eventType      = session.Query<EventType>().Where(m => m.Name == eventTypeName).FirstOrDefault();
                if(eventType == null)
                {
                    eventType = new EventType {
                        Name = eventTypeName
                    };
                    session.Save(eventType);
                }
                
            }
        }
    }
}
