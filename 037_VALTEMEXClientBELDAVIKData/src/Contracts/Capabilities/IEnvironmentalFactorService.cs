namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using Entities;

    /// <summary>
    /// Environmental factor service interface contract.
    /// </summary>
    public interface IEnvironmentalFactorService
    {
        /// <summary>
        /// Gets an environment factor with a specified identifier.
        /// </summary>
        /// <param name="code">The environment factor code.</param>
        /// <returns>Returns an environmental factor found by the identifier.</returns>
        IEnvironmentalFactor Get(string code);

        /// <summary>
        /// Gets a list of environmental factors.
        /// </summary>
        /// <returns>
        /// Returns a list of environmental factors.
        /// </returns>
        IList<IEnvironmentalFactor> GetAll();

        /// <summary>
        /// Gets the environmental factors.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>The environmental factors.</returns>
        IList<IDeviceEnvironmentalFactor> GetForDevice(long deviceId);

        /// <summary>
        /// Gets the list of environmental factor localizations.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The current system language three letter iso language code.</param>
        /// <param name="twoLetterDefaultLanguageCode">The two letter iso language code for the system default language.</param>
        /// <returns>▲ The environmental factor localizations.</returns>
        IList<IEnvironmentalFactorLocalization> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);

        /// <summary>
        /// Returns the local device environmental factors.
        /// </summary>
        /// <param name="synchronized">if set to <c>true</c> the value must be synchronized.</param>
        /// <returns>
        /// Returns the local device environmental factors.
        /// </returns>
        IList<IDeviceEnvironmentalFactor> GetBySynchronized(bool synchronized);

        /// <summary>
        /// Sets the device environmental factors as synchronized.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        void SetAsSynchronized(long deviceId);

        /// <summary>
        /// Sets the environmental factors to a device.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="environmentalFactorCodes">The environmental factor codes.</param>
        /// <param name="synchronized">If the assignment will be sync.</param>
        /// <returns>Returns the environmental factor device id.</returns>
        long AssignToDevice(long deviceId, Dictionary<string, bool> environmentalFactorCodes, bool synchronized);

        /// <summary>
        /// Adds an environmental factor from a sync process.
        /// </summary>
        /// <param name="code">▶ The environmental factor code.</param>
        void AddUpdateFromSync(string code);

        /// <summary>
        /// Adds an environmental factor localization from a sync process.
        /// </summary>
        /// <param name="code">▶ The environmental factor code.</param>
        /// <param name="description">▶ The description to use for the localization.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization three letter iso language code.</param>
        void AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes an environmental factor from a sync process.
        /// </summary>
        /// <param name="code">▶ The environmental factor code,</param>
        void DeleteFromSync(string code);

        /// <summary>
        /// Deletes an environmental factor localization from a sync process.
        /// </summary>
        /// <param name="code">▶ The environmental factor code.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization three letter iso language code.</param>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the device environmental factor.
        /// </summary>
        /// <param name="deviceEnvironmentalFactor">The device environmental factor.</param>
        void DeleteDeviceEnvironmentalFactor(IDeviceEnvironmentalFactor deviceEnvironmentalFactor);
    }
}
