/*
 * Declares creation, bulk saving and lookup of Evnovik data update tracking records.
 * InitializeEvnovikDataUpdateTracking returns one record, and SaveDataUpdateTracking takes a list
 * of them.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IEvnovikDataUpdateTrackingProcess
   {
      /// <summary>
      /// Create Evnovik data update tracking
      /// </summary>
      IEvnovikDataUpdateTracking InitializeEvnovikDataUpdateTracking();

      /// <summary>
      /// Saves/Updates EVNOVIK data updated tracking
      /// </summary>
      void SaveDataUpdateTracking(IList<IEvnovikDataUpdateTracking> data);

      IList<IEvnovikDataUpdateTracking> GetByType(string type);

      /// <summary>
      /// Narrows the GetByType lookup by a customer location number as well.
      /// </summary>
      IList<IEvnovikDataUpdateTracking> GetByTypeAndCustomerLocationNumber(string type, string customerLocationNumber);

      IList<IEvnovikDataUpdateTracking> GetAllTrackingsWithTimeStamp();
   }
}
