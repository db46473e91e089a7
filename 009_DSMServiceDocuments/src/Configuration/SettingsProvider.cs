/*
 * Provides user identities and setting values for certificate printouts. Each of the two
 * serializable identity types exposes one static instance built from a fresh Guid and the
 * configured user name. The provider compares a caller's Id against the preview instance to tell
 * preview requests apart. GetSettingValue checks its arguments, picks a lookup by collection name,
 * and converts the raw object to the requested type through ChangeType. Nine collections are read
 * as DRM view attributes keyed by the identity's UserId under ServiceTools.DSM, while
 * "UserDetails" and "Application" are answered from local user information and the application
 * name.
 */
using System;
using System.Runtime.Serialization;
using DSMServiceDocuments.DocumentGeneration.V2.Impl;
using DSMUtilities;
using PRIRONOR.CertificatePrintouts.Common.Facade;

namespace DSMServiceDocuments.Configuration
{
    [Serializable]
    public class TechnicianIdentity : IContractPrintoutUserIdentity, ISerializable
    {
        public Guid Id { get; }
        public string UserId { get; }

        /// <summary>
        /// Being private, this constructor is reached only by the static Instance initializer, so
        /// the deserialization constructor is the only other way to obtain an object.
        /// </summary>
        private TechnicianIdentity(Guid id, string userId)
        {
            Id = id;
            UserId = userId;
        }

        public override string ToString()
        {
            return "Technician: " + UserId;
        }

        /// <summary>
        /// The keys "Id" and "UserId" must match those written in GetObjectData, or GetValue throws
        /// during deserialization.
        /// </summary>
        protected TechnicianIdentity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Id = (Guid)info.GetValue("Id", typeof (Guid));
            UserId = (string)info.GetValue("UserId", typeof(string));
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // In a cross-AppDomain context the stream is explicitly told to rebuild a
            // TechnicianIdentity; other contexts keep the default type information.
            if (context.State == System.Runtime.Serialization.StreamingContextStates.CrossAppDomain)
                info.SetType(typeof(TechnicianIdentity));
            info.AddValue("Id", Id);
            info.AddValue("UserId", UserId);
        }

        /// <summary>
        /// The instance is built once, when the type is first initialized, so its Id differs
        /// between process runs and UserName is read only at that moment.
        /// </summary>
        public static IContractPrintoutUserIdentity Instance =
            new TechnicianIdentity(Guid.NewGuid(), Utilities.ConfigurationData.UserName);
    }

    [Serializable]
    public class PreviewTechnicianIdentity : IContractPrintoutUserIdentity, ISerializable
    {
        public Guid Id { get; }
        public string UserId { get; }

        private PreviewTechnicianIdentity(Guid id, string userId)
        {
            Id = id;
            UserId = userId;
        }

        /// <summary>
        /// The Id is restored unchanged, so a deserialized copy of the preview instance still
        /// matches PreviewTechnicianIdentity.Instance in the SignatureFile check.
        /// </summary>
        protected PreviewTechnicianIdentity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Id = (Guid)info.GetValue("Id", typeof(Guid));
            UserId = (string)info.GetValue("UserId", typeof(string));
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (context.State == System.Runtime.Serialization.StreamingContextStates.CrossAppDomain)
                info.SetType(typeof(PreviewTechnicianIdentity));
            info.AddValue("Id", Id);
            info.AddValue("UserId", UserId);
        }

        /// <summary>
        /// The Id of this instance is the marker GetUserDetailsCollectionValue uses to withhold the
        /// signature image from previews.
        /// </summary>
        public static IContractPrintoutUserIdentity Instance =
            new PreviewTechnicianIdentity(Guid.NewGuid(), Utilities.ConfigurationData.UserName);
    }

    public class TechnicianSettingsProvider : IContractPrintoutSettingsProvider
    {
        public T GetSettingValue<T>(string settingCollection, string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            // A name that is only whitespace is rejected here too. settingCollection is not
            // checked: a null collection falls through the switch to the default case.
            if (string.IsNullOrWhiteSpace(settingName))
                throw new ArgumentNullException("settingName");
            if (userIdentity == null)
                throw new ArgumentNullException("userIdentity");

            object value = null;
            // Collection names are matched exactly and case-sensitively, so "xml settings" would
            // reach the default branch.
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
                    // The identity is formatted through ToString, so a TechnicianIdentity appears
                    // as "Technician: " followed by its UserId. PreviewTechnicianIdentity has no
                    // override and shows its type name.
                    throw new NotImplementedException(string.Format("No support available for collection '{0}' and '{1}' for user {2}", settingCollection, settingName, userIdentity));
            }
            // Every branch yields an object, possibly null, and ChangeType maps it onto T.
            return ChangeType<T>(value);
        }

        /// <summary>
        /// Each DRM-backed lookup passes its collection name as a literal that must equal the case
        /// label that routed to it.
        /// </summary>
        private object GetXmlCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return  Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "XML Settings",settingName);
        }

        private object GetXRayCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "X-Ray Settings", settingName);
        }

        private object GetVehicleScaleCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "Vehicle Scale Settings", settingName);
        }

        private object GetUspCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "USP Settings", settingName);
        }

        private object GetTitratorCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "Titrator Settings", settingName);
        }

        private object GetGlobalCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "Global Settings", settingName);
        }

        private object GetDkdCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "DKD Settings", settingName);
        }

        private object GetDimensioningCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "Dimensioning Settings", settingName);
        }

        /// <summary>
        /// Like the other DRM lookups, the result depends on the identity's UserId, not on the
        /// process-wide user information.
        /// </summary>
        private object GetAccCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            return Utilities.GetViewAttributeFromDrm(userIdentity.UserId, ServiceTools.DSM, "ACC Settings", settingName);
        }

        /// <summary>
        /// Values come from a fresh Utilities.GetUserInformation() call on each request, not from
        /// the identity. The identity is used only for the signature check and the error text.
        /// </summary>
        private object GetUserDetailsCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            switch (settingName)
            {
                case "ServiceProviderLogo":
                    return Utilities.GetUserInformation().ServiceProviderLogo;
                case "SignatureFile":
                    // The as-cast yields null for any non-preview identity, and null never equals
                    // a Guid, so only the preview identity gets null here, which ChangeType turns
                    // into default(T).
                    if((userIdentity as PreviewTechnicianIdentity)?.Id == ((PreviewTechnicianIdentity)PreviewTechnicianIdentity.Instance).Id)
                        return null;
                    return Utilities.GetUserInformation().SignatureImage;
                case "TechnicianID":
                    return Utilities.GetUserInformation().TechnicianId;
                case "FirstName":
                    return Utilities.GetUserInformation().FirstName;
                case "LastName":
                    return Utilities.GetUserInformation().LastName;
                case "ActiveDirectoryID":
                    return Utilities.GetUserInformation().ActiveDirectoryName;
                case "DefaultServiceProvider":
                    return Utilities.GetUserInformation().DefaultServiceProvider;
                case "SAPUserType":
                    return Utilities.GetUserInformation().SapUserType;
                case "SAPUserID":
                    return Utilities.GetUserInformation().SapUserId;
                case "Email":
                    return Utilities.GetUserInformation().Email;
                case "Plant":
                    return Utilities.GetUserInformation().Plant;
                case "StorageLocation":
                    return Utilities.GetUserInformation().StorageLocation;
                case "SalesOrg":
                    return Utilities.GetUserInformation().SalesOrg;
                case "AllowIBaseSearch":
                    return Utilities.GetUserInformation().AllowIBaseSearch;
                case "AllowCreateBlanks":
                    return Utilities.GetUserInformation().AllowCreateBlanks;
                case "IsDirectTechnician":
                    return Utilities.GetUserInformation().IsDirectTechnician;
                default:
                    throw new NotImplementedException(string.Format("No support available for collection '{0}' and '{1}' for user {2}", "UserDetails", settingName, userIdentity));
            }
        }

        private object GetApplicationCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            // "ExecutingApplicationName" is the only setting this collection answers; any other
            // name throws.
            if(settingName == "ExecutingApplicationName")
                return AppNameFormatter.GetAppName();

            throw new NotImplementedException(string.Format("No support available for collection '{0}' and '{1}' for user {2}", "Application", settingName, userIdentity));
        }

        /// <summary>
        /// Conversion runs in order: empty input first, then Base64 bytes, then Nullable
        /// unwrapping, then the general conversion.
        /// </summary>
        private static T ChangeType<T>(object value)
        {
            // Null or an empty string gives default(T): null for string or byte[], 0 for int, null
            // for int?. A whitespace-only string is not treated as empty.
            if (value == null || (value is string && String.IsNullOrEmpty((string)value)))
                return default(T);

            // A string requested as byte[] is Base64-decoded. For example, "AQID" becomes {1, 2,
            // 3}, and invalid Base64 throws FormatException.
            if (typeof(T) == typeof(byte[]) && value is string)
            {
                return (T)(object)Convert.FromBase64String((string)value);
            }

            // For T = int? and value "5", t becomes int, Convert.ChangeType gives 5, and the boxed
            // int unboxes into int? through the cast.
            var t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            // A value already of type t is returned as is. Any other value must implement
            // IConvertible, or the call throws InvalidCastException, and unparsable strings throw
            // FormatException.
            return (T)Convert.ChangeType(value, t);
        }
    }
}
