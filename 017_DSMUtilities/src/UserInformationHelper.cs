/*
 * Builds a UserInformation for a technician from the attribute dictionaries returned by Utilities.
 * GetUserInformationFromXml fetches the UserDetails and FileDistributionPermissions sets, hands
 * them to LoadUserInfoFromAttributes, then adds the signature, logo, merged service providers,
 * version and last connection time. A failure while fetching or mapping yields an empty profile
 * with IsUserFileCorrupted set instead of an exception. ReadUserDateParameter turns a stored OLE
 * Automation date string into a DateTime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Castle.Core.Logging;
using VALTEMEX.Core;
using Microsoft.Practices.ServiceLocation;

namespace DSMUtilities
{
    public class UserInformationHelper
    {
        /// <summary>
        /// Resolved once, when the type is first used, so the service locator must be configured
        /// before then.
        /// </summary>
        private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();
        /// <summary>
        /// Five attributes are read without a key check (IsDirectTechnician, FirstName, LastName,
        /// ActiveDirectoryID, DefaultServiceProvider), so a missing one throws. The optional ones
        /// fall back to empty or false. Boolean.Parse accepts only "true" or "false" in any case,
        /// so a value such as "1" throws. filePermissions may be null.
        /// </summary>
        public static UserInformation LoadUserInfoFromAttributes(string technicianId, Dictionary<string, string> userAttrDict, Dictionary<string, string> filePermissions)
        {
            UserInformation userInfo = null;

            try
            {
                userInfo = new UserInformation
                {
                    IsDirectTechnician = userAttrDict["IsDirectTechnician"] == "1",
                    FirstName = userAttrDict["FirstName"],
                    LastName = userAttrDict["LastName"],
                    IsDistributor = !Utilities.IsDirectUser(technicianId),
                    TechnicianId = technicianId,
                    ActiveDirectoryName = userAttrDict["ActiveDirectoryID"],
                    DefaultServiceProvider = userAttrDict["DefaultServiceProvider"],
                    SapUserType = userAttrDict.ContainsKey("SAPUserType") ? userAttrDict["SAPUserType"] : "SAP Enabled",
                    SapUserId = userAttrDict.ContainsKey("SAPUserID") ? userAttrDict["SAPUserID"] : "",
                    MO = filePermissions != null && filePermissions.ContainsKey("MO") ? filePermissions["MO"] : "",
                    Language = filePermissions != null && filePermissions.ContainsKey("Language") ? filePermissions["Language"] : "",
                    Div = filePermissions != null && filePermissions.ContainsKey("Div") ? filePermissions["Div"] : "",
                    SBU = filePermissions != null && filePermissions.ContainsKey("SBU") ? filePermissions["SBU"] : "",
                    FileDistributionAllowed = filePermissions != null && filePermissions.ContainsKey("Allowed") && filePermissions["Allowed"].ToLowerInvariant() == Boolean.TrueString.ToLowerInvariant(),
                    Email = userAttrDict.ContainsKey("Email") ? userAttrDict["Email"] : "",
                    Plant = userAttrDict.ContainsKey("Plant") ? userAttrDict["Plant"] : "",
                    SalesOrg = userAttrDict.ContainsKey("SalesOrg") ? userAttrDict["SalesOrg"] : "",
                    StorageLocation = userAttrDict.ContainsKey("StorageLocation") ? userAttrDict["StorageLocation"] : "",
                    AllowIBaseSearch = userAttrDict.ContainsKey("AllowIBaseSearch") && Boolean.Parse(userAttrDict["AllowIBaseSearch"]),
                    UILanguage = userAttrDict.ContainsKey("UILanguage") ? userAttrDict["UILanguage"] : "",
                    AllowCreateBlanks = userAttrDict.ContainsKey("AllowCreateBlanks") && Boolean.Parse(userAttrDict["AllowCreateBlanks"]),
                    AllowContractSync = userAttrDict.ContainsKey("AllowContractSync") && Boolean.Parse(userAttrDict["AllowContractSync"]),
                };
            }
            catch (Exception ex)
            {
                Logger.Error("Error retrieving user file: " + ex.Message, ex);
                // The initializer assigns userInfo only after every member succeeds, so after any
                // throw userInfo is still null and an empty profile is returned.
                if (userInfo == null)
                    userInfo = new UserInformation();
                userInfo.IsUserFileCorrupted = true;
            }

            return userInfo;
        }

        public static UserInformation GetUserInformationFromXml(string technicianId)
        {
            Logger.Debug("Start GetUserInformationFromXML()");
            UserInformation userInfo = null;

            Dictionary<string, string> userAttrDict = null;
            Dictionary<string, string> filePermissions = null;
            try
            {
                userAttrDict = Utilities.GetUserDetailsFromDrm(technicianId, "UserDetails");
                filePermissions = Utilities.GetUserDetailsFromDrm(technicianId, "FileDistributionPermissions");
                Logger.Debug("After GetUserDetailsFromDRM");
            }
            catch (Exception ex)
            {
                Logger.Error("Error retrieving user file: " + ex.Message, ex);
                userInfo = new UserInformation();
                userInfo.IsUserFileCorrupted = true;
                return userInfo;
            }
            // An empty TechnicianID value, or a null dictionary, makes the method return null,
            // which differs from the corrupted-profile result of a failed fetch.
            if (userAttrDict != null && userAttrDict["TechnicianID"] != "")
            {

                userInfo = LoadUserInfoFromAttributes(technicianId, userAttrDict, filePermissions);

                Logger.Debug("After GetUserAttributeFromDRM");

                if (userAttrDict.ContainsKey("SignatureFile"))
                {
                    // A null value decodes to an empty array rather than leaving the field null.
                    userInfo.SignatureImage = Convert.FromBase64String(userAttrDict["SignatureFile"] ?? string.Empty);
                }

                if (userAttrDict.ContainsKey("ServiceProviderLogo"))
                {
                    userInfo.ServiceProviderLogo = Convert.FromBase64String(userAttrDict["ServiceProviderLogo"] ?? string.Empty);
                }

                List<string> serviceTools = Utilities.GetServiceToolsFromUserDrm(technicianId);
                Logger.Debug("After GetServiceToolsFromUserDRM");
                // Each tool name is matched to the ServiceTools enum by name or description. An
                // unknown name is logged and skipped, and the providers of the other tools are
                // merged without duplicates as judged by Contains. If no tool yields a provider,
                // ServiceProviders stays null.
                foreach (string enumNameOrDescription in serviceTools)
                {
                    IList<Utilities.ServiceProvider> retVal = null;
                    try
                    {
                        ServiceTools serviceTool = EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(enumNameOrDescription);
                        retVal = Utilities.GetServiceProvidersForUser(technicianId, serviceTool);
                    }
                    catch (ArgumentException)
                    {
                        Logger.Error("Cannot Find enuemration for Sertice Tool: " + enumNameOrDescription);
                    }

                    Logger.Debug("After GetServiceProvidersForUser");
                    if (retVal != null)
                    {
                        foreach (Utilities.ServiceProvider sp in retVal)
                        {

                            if (userInfo.ServiceProviders == null)
                                userInfo.ServiceProviders = new List<Utilities.ServiceProvider>();


                            if (!userInfo.ServiceProviders.Contains(sp))
                                userInfo.ServiceProviders.Add(sp);
                        }
                    }
                }

                userInfo.DsmVersion = Utilities.GetDsmDataAttributeFromDrm(technicianId,
                   "SoftwareVersionNumber");
                // The attribute's stored text is what gets passed on, despite the parameter's name
                // in ReadUserDateParameter.
                var strLastType = Utilities.GetUserAttribute(technicianId, ServiceTools.DSM, "LastTimeConnectedToServer");
                userInfo.LastServerConnection = ReadUserDateParameter(technicianId, strLastType);
            }
            Logger.Debug("End GetUserInformationFromXML");
            return userInfo;
        }

        /// <summary>
        /// Treats its second argument as an OLE Automation date, days since the OLE base date with
        /// the time of day as the fraction. The "." is swapped for the current culture's decimal
        /// separator before parsing, so "45000.5" becomes "45000,5" under a comma culture and
        /// yields noon of day 45000. Null, empty, unparsable or out-of-range text gives
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime ReadUserDateParameter(string technicianId, string dateParamName)
        {
            Logger.Debug("After GetUserAttribute " + dateParamName);

            DateTime dtLastType = DateTime.MinValue;
            try
            {
                if (!String.IsNullOrEmpty(dateParamName))
                    dtLastType = DateTime.FromOADate(Convert.ToDouble(dateParamName.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)));

                return dtLastType;
            }
            catch (Exception)
            {
                return dtLastType;
            }
        }
    }
}
