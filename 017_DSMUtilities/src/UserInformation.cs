/*
 * Holds one technician's profile as public fields that XmlSerializer can write and read, with
 * empty strings as defaults so a missing value is never null. The SAP flags are derived from
 * SapUserType and marked XmlIgnore, so they are recomputed and never stored.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DSMUtilities
{
    public class UserInformation
    {
        public string FirstName = "";

        public string LastName = "";

        public string TechnicianId = "";

        public string ActiveDirectoryName = "";

        public bool IsDirectTechnician;

        public bool IsDistributor;

        public string DsmVersion = "";

        public DateTime LastServerConnection;

        public List<Utilities.ServiceProvider> ServiceProviders;

        public string DefaultServiceProvider = "";

        public string SapUserType = "";

        public string SapUserId = "";

        public string MO = "";

        public string Language = "";

        public string Div = "";

        public string SBU = "";

        /// <summary>
        /// A case-insensitive match on the exact text; a null SapUserType gives false.
        /// </summary>
        [XmlIgnore]
        public bool IsSapEnabled { get => SapUserType?.Equals("SAP Enabled", StringComparison.OrdinalIgnoreCase) ?? false; }

        [XmlIgnore]
        public bool IsSapPrep { get => SapUserType?.Equals("SAP Preparation", StringComparison.OrdinalIgnoreCase) ?? false; }

        [XmlIgnore]
        public bool IsSap { get => IsSapEnabled || IsSapPrep; }


        /// <summary>
        /// Raw bytes decoded from Base64 attribute values by UserInformationHelper.
        /// </summary>
        public byte[] SignatureImage;

        public byte[] ServiceProviderLogo;

        public bool FileDistributionAllowed;

        public string Email = "";

        public string Plant = "";

        public string StorageLocation = "";

        public string SalesOrg = "";

        public bool AllowIBaseSearch;

        public string UILanguage = "";

        /// <summary>
        /// Set when loading fails, so callers can tell a fallback profile from a real one.
        /// </summary>
        public bool IsUserFileCorrupted;

        public bool AllowCreateBlanks;

        public bool AllowContractSync;
    }
}
