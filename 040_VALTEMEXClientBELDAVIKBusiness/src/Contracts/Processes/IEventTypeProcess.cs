/*
 * Declares lookup of event types, either all of them or one by name, and an add-or-update from
 * download that is also keyed by the event type name.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IEventTypeProcess
   {
      #region GET methods

      IList<IEventType> GetAllEventTypes();

      IEventType GetEventTypeByName(string eventTypeName);

      #endregion

      #region Download

      void AddUpdateEventTypeDownload(string eventTypeName);

      #endregion
   }
}
