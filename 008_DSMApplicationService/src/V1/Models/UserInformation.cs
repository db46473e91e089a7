/*
 * Data contract describing a user. It covers name, technician ID, distributor flag, last server
 * connection time, directory name, version, service providers with a default one, a signature
 * image, and SAP user type and ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class UserInformation
    {
        /// <summary>
        /// The string fields start as empty strings, so an instance created here and never assigned
        /// sends empty values rather than null. ServiceProviders and SignatureImage start as null.
        /// </summary>
        [DataMember]
        public string FirstName = "";
        [DataMember]
        public string LastName = "";
        [DataMember]
        public string TechnicianID = "";
        [DataMember]
        public bool IsDistributor;
        [DataMember]
        public DateTime LastServerConnection;
        [DataMember]
        public string ActiveDirectoryName = "";
        [DataMember]
        public string DSMVersion = "";
        [DataMember]
        public List<ServiceProviderKeyFields> ServiceProviders;
        [DataMember]
        public byte[] SignatureImage;
        [DataMember]
        public string DefaultServiceProvider = "";
        [DataMember]
        public string SapUserType = "";
        [DataMember]
        public string SapUserID = "";

        public UserInformation()
        {
        }
    }
}
