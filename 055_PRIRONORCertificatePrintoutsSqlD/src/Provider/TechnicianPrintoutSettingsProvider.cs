using System;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.Provider
{
    /// <summary>
    /// The <see cref="IContractPrintoutSettingsProvider"/> implementation allows to read information from a SQL database holding values from Technician and Settings tables.
    /// </summary>
    public class TechnicianPrintoutSettingsProvider : IContractPrintoutSettingsProvider
    {
        private readonly ITechnicianInfoProvider _technicianInfoProvider;
        private readonly ITechnicianSettingsProvider _technicianSettingsProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="TechnicianPrintoutSettingsProvider"/> class.
        /// </summary>
        /// <param name="technicianInfoProvider">The technician information provider</param>
        /// <param name="technicianSettingsProvider">The technician settings provider</param>
        public TechnicianPrintoutSettingsProvider(ITechnicianInfoProvider technicianInfoProvider, ITechnicianSettingsProvider technicianSettingsProvider)
        {
            _technicianInfoProvider = technicianInfoProvider;
            _technicianSettingsProvider = technicianSettingsProvider;
        }
        /// <summary>
        ///     Gets the value for specified setting name from given setting collection.
        /// </summary>
        /// <typeparam name="T">The value type.</typeparam>
        /// <param name="settingCollection">Name of the settings collection.</param>
        /// <param name="settingName">Name of the setting within that collection.</param>
        /// <param name="userIdentity">The user data.</param>
        /// <returns>
        /// The setting's value converted into the desired type.
        /// </returns>
        [SuppressMessage("ReSharper", "PossibleInvalidCastExceptionInForeachLoop")]
        public T GetSettingValue<T>(string settingCollection, string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            // A whitespace-only setting name is rejected as well as null or empty.
            if (string.IsNullOrWhiteSpace(settingName))
                throw new ArgumentNullException(nameof(settingName));

            if (userIdentity == null)
                throw new ArgumentNullException(nameof(userIdentity));

            object value;

            // The collection names are matched exactly and case-sensitively; an unknown or null
            // collection throws.
            switch (settingCollection)
            {
                case "Application":
                    value = GetApplicationCollectionValue(settingName, userIdentity);
                    break;
                case "UserDetails":
                    value = GetUserDetailsCollectionValue(settingName, userIdentity);
                    break;
                case "ACC Settings":
                    value = GetAccCollectionValue(settingName, userIdentity);
                    break;
                case "Dimensioning Settings":
                    value = GetDimensioningCollectionValue(settingName, userIdentity);
                    break;
                case "DKD Settings":
                    value = GetDkdCollectionValue(settingName, userIdentity);
                    break;
                case "Global Settings":
                    value = GetGlobalCollectionValue(settingName, userIdentity);
                    break;
                case "Titrator Settings":
                    value = GetTitratorCollectionValue(settingName, userIdentity);
                    break;
                case "USP Settings":
                    value = GetUspCollectionValue(settingName, userIdentity);
                    break;
                case "Vehicle Scale Settings":
                    value = GetVehicleScaleCollectionValue(settingName, userIdentity);
                    break;
                case "X-Ray Settings":
                    value = GetXRayCollectionValue(settingName, userIdentity);
                    break;
                case "XML Settings":
                    value = GetXmlCollectionValue(settingName, userIdentity);
                    break;
                default:
                    throw new NotImplementedException($"No support available for collection '{settingCollection}' and '{settingName}' for user {userIdentity}");
            }

            // A missing row, missing technician or empty string all reach ChangeType as null or ""
            // and come back as default(T).
            return ChangeType<T>(value);
        }

        /// <summary>
        /// Gets the XML collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetXmlCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            // Every settings collection is looked up under MiraCal Plus, with the collection name
            // used as the view name.
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "XML Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the x ray collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetXRayCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "X-Ray Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the vehicle scale collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetVehicleScaleCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "Vehicle Scale Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the USP collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetUspCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "USP Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the titrator collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetTitratorCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "Titrator Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the global collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetGlobalCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "Global Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the DKD collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetDkdCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "DKD Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the dimensioning collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetDimensioningCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "Dimensioning Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the acc collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        private object GetAccCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            return _technicianSettingsProvider.GetByUserIdAndServiceTool(userIdentity.UserId, ServiceTool.MiraCalPlus, "ACC Settings", settingName)?.Value;
        }

        /// <summary>
        /// Gets the user details collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        private object GetUserDetailsCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            switch (settingName)
            {
                case "SignatureFile":
                    // A preview identity never yields a signature file, so previews print unsigned
                    // even if a technician row matches.
                    return userIdentity is PreviewTechnicianIdentity ? null : _technicianInfoProvider.GetById(userIdentity.UserId)?.SignatureFile;

                case "TechnicianID":
                    // Each case runs its own query, so reading several user details issues one
                    // lookup per value unless the cache decorator is registered.
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.TechnicianId;

                case "FirstName":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.FirstName;

                case "LastName":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.LastName;

                case "ActiveDirectoryID":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.ActiveDirectoryId;

                case "DefaultServiceProvider":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.DefaultServiceProviderId;

                case "SAPUserType":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.SapUserTypeId;

                case "SAPUserID":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.SapTechnicianIdentifier;

                case "Email":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.IndirectMail;

                case "Plant":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.Plant;

                case "AllowIBaseSearch":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.AllowIBaseSearch;

                case "AllowCreateBlanks":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.AllowCreateBlanks;

                case "IsDirectTechnician":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.IsDirectTechnician;

                case "VerifierId":
                    return _technicianInfoProvider.GetById(userIdentity.UserId)?.VerifierId;

                // These names are recognised but deliberately fall through to the
                // unsupported-setting exception.
                case "ServiceProviderLogo":
                case "StorageLocation":
                case "SalesOrg":
                default:
                    throw new NotImplementedException($"No support available for collection '{"UserDetails"}' and '{settingName}' for user {userIdentity}");
            }
        }

        /// <summary>
        /// Gets the application collection value.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        private static object GetApplicationCollectionValue(string settingName,
            IContractPrintoutUserIdentity userIdentity)
        {
            switch (settingName)
            {
                case "ExecutingApplicationName":
                    // Returns this assembly's formatted name and version, independent of the user
                    // identity.
                    return AppNameFormatter.AppName;

                default:
                    throw new NotImplementedException($"No support available for collection '{"Application"}' and '{settingName}' for user {userIdentity}");
            }
        }

        /// <summary>
        /// Changes type of the value stored. Allows converting null to nullable types.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value.</param>
        /// <returns>Converted value</returns>
        private static T ChangeType<T>(object value)
        {
            // Empty strings are treated like null so that, for example, a blank numeric setting
            // gives 0 or null instead of a FormatException.
            if (value == null || value as string == string.Empty)
                return default(T);

            // Byte arrays are stored as Base64 text; a non-string value falls through to
            // Convert.ChangeType.
            if (typeof(T) == typeof(byte[]))
            {
                if (value is string base64String)
                    return (T)(object)Convert.FromBase64String(base64String);
            }

            // For a nullable T the value is converted to its underlying type, e.g. "5" to int for
            // int?.
            var t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            // Invariant culture keeps the decimal point fixed, so "1.5" converts to 1.5 regardless
            // of the machine locale.
            return (T)Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
