using System;
using System.Collections.Generic;

using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

using Castle.Facilities.WcfIntegration;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides methods used to communicate with service provider technician authentication service.
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior(Int32.MaxValue)]
    public interface IAuthenticationService : IServiceContractBase
    {
        /// <summary>
        /// Add to the Audit Log Entry
        /// </summary>
        /// <param name="technicianId">The service provider id of the technician</param>
        /// <param name="message">Log message</param>
        /// <param name="serviceTool">Service tool that caused the Log Entry</param>
        /// <param name="isError">True when error is reported</param>
        /// <param name="areaOccurred">The place where the log entry occurred in the service tool</param>
        [OperationContract]
        void AddAuditLogEntry(string technicianId, string message, string serviceTool, bool isError, string areaOccurred);

        /// <summary>
        /// This method determines if the given TechnicianId is mapped to the given AD Account
        /// </summary>
        /// <param name="technicianId"> The ID of the technician to verify</param>
        /// <param name="activeDirectoryId"> The Active Directory username</param>
        /// <returns>If technicianId is mapped to the activeDirectoryId return if the AD Active Directory account is active. "valid" - Prior: "1",
        /// If TechnicianId is mapped to ActiveDirectoryId and is not active will return "deactive" - Prior: "2".
        /// If TechnicianId is not mapped to an AD Account - "notmapped"
        /// Prior values: "0" - No valid Mapping To the ActiveDirectoryId (includes a non-mapped ActiveDirectoryId)
        /// </returns>
        [OperationContract]
        string AdidTechIdMatch(string technicianId, string activeDirectoryId);

        /// <summary>
        /// Method to for Authenticate Active Directory User using Service tool service provider specific credentials
        /// </summary>
        /// <param name="technicianId">The ID of the Technician</param>
        /// <param name="adUserName">Active Directory username</param>
        /// <param name="password">Active Directory user password</param>
        /// <param name="serviceTool">The service tool that uses this method - DSM.ServiceTool or Instrument.ServiceTool</param>
        /// <returns>Returns the Token assigned to an authenticated user. For failed authentication it returns more specific information starting with a non numeric character.
        /// For Invalid AD user, Returns String.Empty Prior value: "-2" :User mapped to AD User is invalid, Returns "-3" : User is Not active,
        /// Returns "-4" : Account not valid to access the interface.Returns "-5" : Passwords did not match, Returns "-6" : User is logged in to another Interface,
        /// Returns "-7" : User is logged in to same interface.</returns>
        [OperationContract]
        string AuthenticateAdUserForDsm(string technicianId, string adUserName, string password, string serviceTool);

        /// <summary>
        /// Method to for Authenticate user called by AD Management
        /// </summary>
        /// <param name="technicianId">The service provider id of the Service Provider technician whom is mapped to an ActiveDirectoyy Username</param>
        /// <param name="adUserName">Ative Directory username</param>
        /// <param name="password">Ative Directory User Password</param>
        /// <returns>Returns the token assigned to an authenticated user. For failed authentication it returns more specific information starting with a non numeric value.
        /// Prior Values: A "1" returned means either the AD UserName or Password was incorrect - The instrument is not deemed to be a company device. Whether the technician and the AD user are mapped or not is determined after the device has been verified as a company instrument.
        /// Return value of "-1" the login name and password matched the specified AD User account, but the AD Account was not mapped to a service provider technician.
        /// Return value of "-2" the login name and password matched the specified AD User account, but the AD Account was mapped to a different service provider technician than the one whom the login request was for.
        /// Return value of "-3" login name and password matched the specified AD User account and the account was mapped to the service provider technician, but the technician account is not active. - now returns "notactive" value</returns>
        [OperationContract]
        string AuthenticationAdUser(string technicianId, string adUserName, string password);

        /// <summary>
        /// Method to for Authenticate user called by non AD users
        /// </summary>
        /// <param name="loginName">The ID of the Technician or Admin</param>
        /// <param name="loginPassword">Non AD User Password</param>
        /// <returns>Returns the Token assigned to an authenticated user. For failed authentication it returns more specific information starting with a non numeric value.
        /// Old Return Values: Returns String.Empty, Returns "-2" :"Account not valid to access the application."
        /// Returns "-4" : "Passwords did not match.", Returns "-7" : "You are logged in to only the schedule app. Please log out before attempting to login to the device app."</returns>
        [OperationContract]
        string AuthenticationNonAdUser(string loginName, string loginPassword);

        /// <summary>
        /// Method to for Authenticate user called by Non AD User Password
        /// </summary>
        /// <param name="loginName">The ID of the Technician or Admin</param>
        /// <param name="loginPassword">Password</param>
        /// <param name="serviceTool">The service tool that uses this method - DSM.ServiceTool, Instrument.ServiceTool, or Administrator.Pro</param>
        /// <returns>Returns the Token assigned to an authenticated user. For failed authentication it returns more specific information starting with a non numeric value.
        /// Old Return Values: Returns String.Empty, "-2" :"Account not valid to access the application.",
        /// "-4" : "Passwords did not match.", "-7" : "You are logged in to only the schedule app. Please log out before attempting to login to the device app
        /// Prior values: Previous return values rolled into new list: Returns "-2" :"Account not valid to access the application."
        /// Returns "-6" : "You are currently logged in to another interface. Please log out before logging in to device app."
        /// Returns "-7" : "You are already logged in to the device app."</returns>
        [OperationContract]
        string AuthenticationNonAdUserForDsm(string loginName, string loginPassword, string serviceTool);

        /// <summary>
        /// Checks to see if there's a user already signed in under the same account
        /// </summary>
        /// <param name="userName">The id of the service provider technician</param>
        /// <returns>Returns false if allowed to logon, Returns true if already logged on</returns>
        [OperationContract]
        bool CheckConnectionStatus(string userName);

        /// <summary>
        /// Special method to check Connection status for the distributor application and the device application. Uses a collection as a parameter, instead of just a string of service tools
        /// </summary>
        /// <param name="userName">The id of the service provider technician</param>
        /// <param name="serviceTools">The service tool technician is authenticated to</param>
        /// <returns>Returns false if allowed to login, Returns true if already logged on</returns>
        [OperationContract]
        bool CheckConnectionStatusForTools(string userName, IList<string> serviceTools);

        /// <summary>
        /// Special authentication method for the Distributor Application authentication
        /// </summary>
        /// <param name="loginName">The ID of the Technician</param>
        /// <param name="loginPassword">The password</param>
        /// <returns>Returns the token assigned to an authenticated user. Otherwise, it returns the error control or no data found</returns>
        [OperationContract]
        string DistributorAuthenticate(string loginName, string loginPassword);

        /// <summary>
        /// Operation contract for an out of band method for a technician to reset logged in status if necessary.
        /// </summary>
        /// <param name="userId">The ID of the service provider technician attempting to login</param>
        [OperationContract]
        void ForgotPassword(string userId);

        /// <summary>
        /// Method to check forgot password method to reset password
        /// </summary>
        /// <param name="technicianId">The ID of the technician validating the reset code</param>
        /// <param name="code">Reset code that was emailed to the correct email address on file for the technician</param>
        /// <param name="newPassword">Technician's new password</param>
        /// <returns>Success or Error</returns>
        [OperationContract]
        string ForgotPasswordDrm(string technicianId, string code, string newPassword);

        /// <summary>
        /// Method to Get the Service Provider Data along with Role IDs
        /// </summary>
        /// <param name="serviceProviderId"></param>
        /// <returns></returns>
        [OperationContract]
        ServiceProvider GetServiceProviderData(string serviceProviderId);

        /// <summary>
        /// Checks to see if the user is mapped to any service tool
        /// </summary>
        /// <param name="technicianId">the users id</param>
        /// <returns>true or false</returns>
        [OperationContract]
        bool MatchUserToAnyServiceTool(string technicianId);

        /// <summary>
        /// Checks to see if the user is currently logged in to the specified service tool
        /// </summary>
        /// <param name="technicianId">The ID of the service provider technician</param>
        /// <param name="serviceTool">The service tool the technician has access to</param>
        /// <param name="sessionId">The guid associated with the users logged in status</param>
        /// <returns>Returns true if allowed to logon, Returns false if already logged on</returns>
        [OperationContract]
        bool MatchUserToServiceTool(string technicianId, string serviceTool, string sessionId);
    }
}
