using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for the links between model types and instrument types, synced from HQ.
   /// </summary>
   public interface IModelTypeInstrumentProcess
   {
      #region GET methods

      IList<IModelTypeInstrument> GetAllModelTypeInstruments();

      /// <summary>
      /// The parameter is a model type name despite the method name.
      /// </summary>
      IList<IModelTypeInstrument> GetModelTypeInstrumentsByModelName(string modelTypeName);

      #endregion GET methods

      #region Download

      /// <summary>
      /// Adds or updates an Model Type Instrument downloaded from HQ.
      /// </summary>
      /// <returns>
      /// Model Type Instrument downloaded.
      /// </returns>
      long AddUpdateModelTypeInstrumentDownload(string modelTypeName, string instrumentTypeCode, int? maxRange,
                                               bool allowClass, bool allowConfiguration, bool allowUnitOfMeasure);

      /// <summary>
      /// Synchronization Delete
      /// </summary>
      void DeleteModelTypeInstrument(string modelTypeName, string instrumentTypeCode);

      #endregion Download
   }
}
