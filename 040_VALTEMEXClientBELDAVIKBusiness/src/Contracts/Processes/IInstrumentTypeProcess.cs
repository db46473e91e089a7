using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for instrument types, synced by code with three-letter language
   /// localizations.
   /// </summary>
   public interface IInstrumentTypeProcess
   {
      #region GET methods

      IList<IInstrumentType> GetAllInstrumentTypes(string threeLetterLanguageCode);

      IInstrumentType GetInstrumentType(Identifier<IInstrumentType> id, string threeLetterLanguageCode);

      #endregion GET methods

      #region Download

      /// <summary>
      /// Adds or updates an instrument type downloaded from HQ.
      /// </summary>
      /// <param name="code">Instrument type code to download.</param>
      /// <returns>
      /// Instrument type downloaded.
      /// </returns>
      long AddUpdateInstrumentTypeDownload(string code);

      /// <summary>
      /// Adds or updates an instrument type localization downloaded from HQ.
      /// </summary>
      /// <param name="download">Instrument type localization to download.</param>
      /// <returns>
      /// Instrument type localization downloaded.
      /// </returns>
      long AddUpdateInstrumentTypeLocalizationDownload(Tuple<string, string, string> download);

      /// <summary>
      /// Looks up by code and returns the description in the given language.
      /// </summary>
      IInstrumentType GetInstrumentTypeByCode(string code, string threeLetterLanguageCode);

      /// <summary>
      /// Synchronization Delete
      /// </summary>
      void DeleteInstrumentType(string code);

      /// <summary>
      /// Synchronization Localization Delete
      /// </summary>
      void DeleteInstrumentTypeLocalization(string code, string threeLetterLanguageCode);

      /// <summary>
      /// Gets the Instrument type by RangeType code.
      /// </summary>
      /// <returns>The Instrument type</returns>
      Tuple<IInstrumentType, int> GetInstrumentTypeByRangeType(IRangeType range);

      #endregion Download
   }
}
