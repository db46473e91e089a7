/*
 * Declares operations on environmental factors and their localizations, keyed by a string code and
 * a three-letter language code. It also covers assigning factors to devices, whose synchronized
 * flag is read by GetBySynchronized and set per device by SetAsSynchronized.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IEnvironmentalFactorProcess
   {
      #region Environmental Factor Table

      IList<IEnvironmentalFactor> GetAll();
      IList<IDeviceEnvironmentalFactor> GetForDevice(long deviceId);
      IEnvironmentalFactor Get(string code);
      long AssignToDevice(long deviceId, Dictionary<string, bool> environmentalFactorCodes, bool synchronized);

      void AddUpdateFromSync(string code);
      void AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

      void DeleteFromSync(string code);
      void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
      /// <summary>
      /// The requested language is given as a three-letter code, while the default language is
      /// given as a two-letter code.
      /// </summary>
      IList<IEnvironmentalFactorLocalization> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);

      IList<IDeviceEnvironmentalFactor> GetBySynchronized(bool synchronized);
      void SetAsSynchronized(long deviceId);
      #endregion
   }
}
