using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for model type localizations, keyed by name and three-letter language.
   /// </summary>
   public interface IModelTypeLocalizationProcess
   {
      #region GET methods

      /// <summary>
      /// Get all Model Type Localization
      /// </summary>
      IList<IModelTypeLocalization> GetAllModelTypeLocalizations();

      /// <summary>
      /// Gets the model type localization.
      /// </summary>
      /// <param name="id">The id.</param>
      IModelTypeLocalization GetModelTypeLocalization(Identifier<IModelTypeLocalization> id);

      #endregion GET methods

      #region Download

      /// <summary>
      /// Adds or updates an Model type localization downloaded from HQ.
      /// </summary>
      /// <param name="download">Model type localization to download.</param>
      /// <returns>
      /// Model type localization downloaded.
      /// </returns>
      long AddUpdateModelTypeLocalizationDownload(Tuple<string, string, string> download);

      /// <summary>
      /// Synchronization Delete
      /// </summary>
      void DeleteModelTypeLocalization(string name, string threeLetterLanguageCode);

      #region Manage

      /// <summary>
      /// Returns contract objects rather than entities, and accepts three-letter codes.
      /// </summary>
      List<ModelTypeLocalizationContract> GetAllByThreeLetterLanguageCode(string threeLetterLanguageCode);
      /// <summary>
      /// Accepts two-letter codes.
      /// </summary>
      List<ModelTypeLocalizationContract> GetAllByTwoLetterLanguageCode(string twoLetterLanguageCode);

      #endregion

      #endregion Download
   }
}
