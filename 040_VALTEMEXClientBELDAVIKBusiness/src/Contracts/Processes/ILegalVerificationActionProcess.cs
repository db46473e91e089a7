/*
 * Declares reads and sync-side maintenance for legal verification actions, their options and the
 * localizations of both. Every download and delete method takes a sales organization code
 * alongside the names, so an action or option is located by its name together with that code, and
 * an option also by its action name. Reads take a three-letter language code for the localized
 * text.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface ILegalVerificationActionProcess
   {
      #region GET methods

      IList<ILegalVerificationAction> GetAllLegalVerificationActions(string threeLetterLanguageCode);

      /// <summary>
      /// Works like GetAllLegalVerificationActions but is restricted to one sales organization
      /// code.
      /// </summary>
      IList<ILegalVerificationAction> GetAllLegalVerificationActionsForSalesOrg(string salesOrgCode, string threeLetterLanguageCode);

      ILegalVerificationAction GetLegalVerificationAction(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode);

      #endregion GET methods

      #region Download

      long AddUpdateLegalVerificationActionDownload(string name, string salesOrgCode);

      long AddUpdateLegalVerificationActionLocalizationDownload(string threeLetterLanguageCode, string description,
                                                                string legalVerificationActionName, string salesOrgCode);

      /// <summary>
      /// defaultValueParameter is nullable, so an option can be downloaded without a default value.
      /// </summary>
      long AddUpdateLegalVerificationActionOptionDownload(string legalVerificationActionName, string name,
                                                          string dataType, bool required, int? defaultValueParameter,
                                                          string salesOrgCode);

      /// <summary>
      /// An option localization is located by option name, action name and sales organization code
      /// together.
      /// </summary>
      long AddUpdateLegalVerificationActionOptionLocalizationDownload(string threeLetterLanguageCode, string description,
                                                                      string legalVerificationActionOptionName,
                                                                      string legalVerificationActionName, string salesOrgCode);
      void DeleteLegalVerificationAction(string actionName, string salesOrgCode);
      void DeleteLegalVerificationActionLocalization(string actionName, string threeLetterLanguageCode, string salesOrgCode);
      void DeleteLegalVerificationActionOption(string optionName, string actionName, string salesOrgCode);
      void DeleteLegalVerificationActionOptionLocalization(string optionName, string actionName, string threeLetterLanguageCode, string salesOrgCode);

      #endregion Download

      #region ActionOption

      IList<ILegalVerificationActionOption> GetAllLegalVerificationActionOptions(string threeLetterLanguageCode);
      /// <summary>
      /// Returns the options of a single action, selected by the action identifier rather than by
      /// name.
      /// </summary>
      IList<ILegalVerificationActionOption> GetLegalVerificationActionOptions(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode);
      #endregion
   }
}
