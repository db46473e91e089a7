namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;
    using System.Collections.Generic;

    /// <summary>
    /// Legal verification action service contract.
    /// </summary>
    public interface ILegalVerificationActionService
    {
        /// <summary>
        /// Gets a list of legal verification actions.
        /// </summary>
        /// <param name="threeLetterLanguageCode">▶ The three letter iso language code.</param>
        /// <returns>▲ A list of legal verification actions.</returns>
        IList<ILegalVerificationAction> GetAllLegalVerificationActions(string threeLetterLanguageCode);

        /// <summary>
        /// Gets the list of legal verification actions for a specified sales organization.
        /// </summary>
        /// <param name="salesOrgCode">The sales organization code.</param>
        /// <param name="threeLetterLanguageCode">▶ The three letter iso language code.</param>
        /// <returns>A list of legal verification actions.</returns>
        IList<ILegalVerificationAction> GetAllLegalVerificationActionsForSalesOrg(string salesOrgCode, string threeLetterLanguageCode);

        /// <summary>
        /// Gets a legal verification action by a specified identifier.
        /// </summary>
        /// <param name="id">▶ The legal verification action identifier.</param>
        /// <param name="threeLetterLanguageCode">▶ The legal verification action 3 letter ISO language code.</param>
        /// <returns>▲ The legal verification action.</returns>
        ILegalVerificationAction GetLegalVerificationAction(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode);

        /// <summary>
        /// Adds or updates legal verification action from a sync download.
        /// </summary>
        /// <param name="name">▶ The legal verification action name.</param>
        /// <param name="salesOrgCode">▶ The legal verification action sales organization code.</param>
        /// <returns>▲ The legal verification action identifier.</returns>
        long AddUpdateLegalVerificationActionDownload(string name, string salesOrgCode);

        /// <summary>
        /// Adds or updates legal verification action localization from a sync download.
        /// </summary>
        /// <param name="threeLetterLanguageCode">▶ The localization 3 letter iso language code.</param>
        /// <param name="description">▶ The localization description.</param>
        /// <param name="legalVerificationActionName">▶ The legal verification action name.</param>
        /// <param name="salesOrgCode">The sales organization code.</param>
        /// <returns>▲ The legal verification action identifier.</returns>
        long AddUpdateLegalVerificationActionLocalizationDownload(string threeLetterLanguageCode, string description, string legalVerificationActionName, string salesOrgCode);

        /// <summary>
        /// Adds or updates legal verification action option from a sync download.
        /// </summary>
        /// <param name="legalVerificationActionName">▶ The legal verification action name.</param>
        /// <param name="name">▶ The legal verification action option name.</param>
        /// <param name="dataType">▶ The legal verification action option data type.</param>
        /// <param name="required">▶ A flag specifying if the legal verification action option is required.</param>
        /// <param name="defaultValueParameter">▶ The legal verification action option default value parameter.</param>
        /// <param name="salesOrgCode">▶ The sales organization code.</param>
        /// <returns>▲ The legal verification action identifier.</returns>
        long AddUpdateLegalVerificationActionOptionDownload(string legalVerificationActionName, string name, string dataType, bool required, int? defaultValueParameter, string salesOrgCode);

        /// <summary>
        /// Adds or updates legal verification action option localization from a sync download.
        /// </summary>
        /// <param name="threeLetterLanguageCode">▶ The localization 3 letter iso language code.</param>
        /// <param name="description">▶ The localization description.</param>
        /// <param name="legalVerificationActionOptionName">▶ The legal verification action option name.</param>
        /// <param name="legalVerificationActionName">▶ The legal verification action name.</param>
        /// <param name="salesOrgCode">The sales organization code.</param>
        /// <returns>▲ The legal verification action option identifier.</returns>
        long AddUpdateLegalVerificationActionOptionLocalizationDownload(string threeLetterLanguageCode, string description, string legalVerificationActionOptionName, string legalVerificationActionName, string salesOrgCode);

        /// <summary>
        /// Deletes a legal verification action from a sync process.
        /// </summary>
        /// <param name="actionName">▶ The legal verification action name.</param>
        /// <param name="salesOrgCode">The sales organizaion code.</param>
        void DeleteLegalVerificationAction(string actionName, string salesOrgCode);

        /// <summary>
        /// Deletes a legal verification action localization from a sync process.
        /// </summary>
        /// <param name="actionName">▶ The legal verification action name.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization 3 letter iso language code.</param>
        /// <param name="salesOrgCode">The sales organization code.</param>
        void DeleteLegalVerificationActionLocalization(string actionName, string threeLetterLanguageCode, string salesOrgCode);

        /// <summary>
        /// Deletes a legal verification action option from a sync process.
        /// </summary>
        /// <param name="optionName">▶ The legal verification action option name.</param>
        /// <param name="actionName">▶ The legal verification action name.</param>
        /// <param name="salesOrgCode">The sales organization code.</param>
        void DeleteLegalVerificationActionOption(string optionName, string actionName, string salesOrgCode);

        /// <summary>
        /// Deletes a legal verification action option localization from a sync process.
        /// </summary>
        /// <param name="optionName">▶ The legal verification action option name.</param>
        /// <param name="actionName">▶ The legal verification action name.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization 3 letter iso language code.</param>
        /// <param name="salesOrgCode">The sales organization code.</param>
        void DeleteLegalVerificationActionOptionLocalization(string optionName, string actionName, string threeLetterLanguageCode, string salesOrgCode);

        /// <summary>
        /// Gets the list of legal verification action options by language.
        /// </summary>
        /// <param name="threeLetterLanguageCode">▶ The three letter iso language code.</param>
        /// <returns>▲ The list of legal verification action options.</returns>
        IList<ILegalVerificationActionOption> GetAllLegalVerificationActionOptions(string threeLetterLanguageCode);

        /// <summary>
        /// Gets the list of legal verification action options by legal verification action and by language.
        /// </summary>
        /// <param name="id">▶ The legal verification action identifier.</param>
        /// <param name="threeLetterLanguageCode">▶ The three letter iso language code.</param>
        /// <returns>▲ The list of legal verification action options.</returns>
        IList<ILegalVerificationActionOption> GetLegalVerificationActionOptions(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode);
    }
}
