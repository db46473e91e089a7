/*
 * Authenticates technicians against a remote authentication service and keeps their local
 * configuration files: the users list, the per-technician DRM document, the file-transfer queue
 * and a cached password. It also forwards device, customer, specification, document-queue and
 * product-file requests to local process proxies and remote service clients. The login and setup
 * methods store the server's reply per service tool in the static SessionHash, which
 * MatchUserToServiceTool reads back. On success they run a fixed sequence: DRM refresh,
 * last-authentication stamp, past-due uses, software version sync and machine attribute upload.
 * Local XML files are read by decrypting their whole text, and written by encrypting to a stage
 * path that UpdateConfigFileFromStage checks and applies. Remote clients come from a
 * ServiceLifeManager created in the constructor and disposed in Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using Castle.Core.Logging;
using DSMApplication.Service.Mappings;
using DSMApplication.Service.Utilities;
using DSMApplication.Service.V1.Contract;
using DSMApplication.Service.V1.Models;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using MediatR;
using PRIRONOR.TD.Contracts.Tokens;
using Castle.Facilities.WcfIntegration;
using System.ComponentModel;
using Microsoft.Practices.ServiceLocation;
using ServiceTools = DSMApplication.Service.V1.Models.ServiceTools;

namespace DSMApplication.Service.V1
{
    /// <summary>
    /// Class ArmService.
    /// Implements the <see cref="DSMApplication.Service.V1.Contract.IArmService" />
    /// </summary>
    /// <seealso cref="DSMApplication.Service.V1.Contract.IArmService" />
    public sealed class ArmService : IArmService, ICurrentArmService, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArmService" /> class.
        /// </summary>
        /// <param name="tokenStore">A place to retrieve stored tokens</param>
        /// <param name="tokenFactory">The Factory used to create tokens</param>
        /// <param name="tokenFacade">A facade the encapsulates retreiving a token and validating it</param>
        public ArmService(IValidationTokenStore tokenStore, IValidationTokenFactory tokenFactory, IValidationTokenFacade tokenFacade)
        {
            // Stores the token collaborators used by GenerateToken, GenerateTokenFor and
            // IsTokenValid. AutoMapperConfig.Configure runs on every construction, before any
            // ToContract or ToEntity mapping in the methods below is used. The ServiceLifeManager
            // built here supplies every client obtained through InitializeServiceClient in this
            // class.
            _tokenStore = tokenStore;
            _tokenFactory = tokenFactory;
            _tokenFacade = tokenFacade;

            AutoMapperConfig.Configure();
            _serviceLifeManager = new ServiceLifeManager(ServiceLifeStyle.Reuse, false);
        }

        /// <summary>
        /// Token results that IsTokenValid accepts: a Warn result passes just like Valid. Any other
        /// result, or an exception from the facade, gives false.
        /// </summary>
        private static readonly TokenValidationResult[] AcceptableValidationResults = { TokenValidationResult.Valid, TokenValidationResult.Warn };
        private readonly IValidationTokenStore _tokenStore;
        private readonly IValidationTokenFactory _tokenFactory;
        private readonly IValidationTokenFacade _tokenFacade;
        /// <summary>
        /// Created on first use by the ProductFileProcess property and then reused. Product-file
        /// listing, saving and the download completion handler all go through it.
        /// </summary>
        private IProxy<IProductFileProcess> _productFileProcess;
        private IProductFileService _productService;

        /// <summary>
        /// Gets the product-file client from the service life manager on first access and caches
        /// it. Every server product-file query in this class then shares that client.
        /// </summary>
        private IProductFileService ProductService
        {
            get { return _productService ?? (_productService = _serviceLifeManager.InitializeServiceClient<IProductFileService>()); }
        }

        /// <summary>
        /// Builds the local product-file process proxy through the shared proxy factory on first
        /// access and keeps it in _productFileProcess.
        /// </summary>
        private IProxy<IProductFileProcess> ProductFileProcess
        {
            get { return _productFileProcess ?? (_productFileProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IProductFileProcess>()); }
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <summary>
        /// Source of the authentication, user, file, DMZ and product-file service clients. It is
        /// created in the constructor and released in Dispose.
        /// </summary>
        private ServiceLifeManager _serviceLifeManager;

        #region Methods

        /// <summary>
        /// Gets the authentication time span.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>Int32.</returns>
        public int GetAuthenticationTimeSpan(string technicianId, ServiceTools serviceTool)
        {
            // A DRM attribute such as "30" gives 30. Non-numeric text makes Convert.ToInt32 throw
            // FormatException, which is not caught here. A null attribute passes the empty-string
            // test and converts to 0.
            var timeSpan = -2; // If the value is not found in the DRM file the default value will be used instead
            var value = DSMUtilities.Utilities.GetApplicationAttributeFromDrm(technicianId, serviceTool.ToUtility(), "AuthenticationPeriod");
            if (value != "")
            {
                timeSpan = Convert.ToInt32(value);
            }

            return timeSpan;
        }
        /// <summary>
        /// Authenticates an active directory user.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="activeDirectoryName">Name of the active directory.</param>
        /// <param name="password">The password.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>BoolMessageResponse.</returns>
        public BoolMessageResponse AuthenticateAdUser(string technicianId, string activeDirectoryName, string password, ServiceTools serviceTool)
        {
            // The method rejects a technician missing from the local users file (1.1) and then
            // asks the server, treating a numeric reply as success. It then confirms the
            // technician is assigned to this tool (1.4) and runs the post-login steps. A
            // WebException becomes a 1.3 message; any other exception from the client reaches the
            // caller.
            var response = new BoolMessageResponse();
            if (IsStmConfigured(technicianId))
            {
                var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
                try
                {
                    // The raw server reply is kept in the static SessionHash for this tool.
                    // MatchUserToServiceTool sends it back to the server a few lines later, so
                    // this assignment must happen before that check. The password travels through
                    // Encryption.Encrypt.
                    SessionHash[serviceTool] = authService.AuthenticateAdUserForDsm(technicianId, activeDirectoryName, Encryption.Encrypt(password), serviceTool.GetDescription());

                    // A reply that parses as an int, such as "1042", is success. Any other text is
                    // treated as the server's error message and returned to the caller unchanged.
                    response.Value = DetermineAuthenticationSuccess(SessionHash[serviceTool]);
                    if (!response.Value)
                    {
                        response.Message = SessionHash[serviceTool];
                    }
                }
                catch (WebException ex)
                {
                    response.Message = "1.3: Error Connecting to Server " + ex.Message + " Synerex users must connect to the VPN to authenticate";
                    response.Value = false;
                }
                // Runs only when the server accepted the credentials, so a rejected login never
                // makes the extra assignment lookup. The check uses the session value stored
                // above.
                if (response.Value && !MatchUserToServiceTool(technicianId, serviceTool))
                {
                    response.Message = "1.4: Technician is a valid Synerex User, but not assigned to a Service Tool on the Administration Site.";
                    response.Value = false;
                }

                
                if (response.Value)
                {
                    // The order matters. The DRM data is refreshed before
                    // UpdateSoftwareVersionNumber compares against the DRM attribute.
                    // UpdateLastAuthentication stamps the users-file entry that IsStmConfigured
                    // already found. Directory logins set 3 past-due uses; the non-directory login
                    // sets 5.
                    DownloadDrmDataIfAvailable(technicianId);
                    UpdateLastAuthentication(technicianId, serviceTool);
                    DSMUtilities.Utilities.SetPastDueUses(technicianId, 3);
                    UpdateSoftwareVersionNumber(technicianId, serviceTool);
                    UploadTechnicianAttributes(technicianId);
                }

                if (response.Value)
                {
                    response.Message = "";
                    // The password is cached only after every check has passed, so cache.dat holds
                    // the password of the last successful login or setup.
                    CachePassword(password);
                }
                else
                {
                    // Clearing the value on any failure means SessionHash never keeps an error
                    // message or a rejected reply for this tool after the method returns.
                    SessionHash[serviceTool] = "";
                }
                return response;
            }

            // Reached only when the technician is missing from the local users file. No server
            // call is made, and Value is never set on this path.
            response.Message = "1.1: STM is not configured for this user.  Please call SetupSynerexUser before authenticating";
            return response;
        }


        /// <summary>
        /// Determines whether the specified password matches the cached password.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns><c>true</c> if [is cached password correct] [the specified password]; otherwise, <c>false</c>.</returns>
        public bool IsCachedPasswordCorrect(string password)
        {
            // The candidate is re-encrypted and compared with the first line written by
            // CachePassword, so it only matches when Encrypt returns the same text for the same
            // input. A missing cache.dat makes the StreamReader constructor throw
            // FileNotFoundException, which reaches the caller.
            var encryptedPassword = Encryption.Encrypt(password);
            var reader = new StreamReader(Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, "cache.dat"));
            var isCorrect = reader.ReadLine() == encryptedPassword;
            reader.Close();
            return isCorrect;
        }

        /// <summary>
        /// Authenticates a user without an active directory account.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="password">The password.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>BoolMessageResponse.</returns>
        public BoolMessageResponse AuthenticateNonMtUser(string technicianId, string password, ServiceTools serviceTool)
        {
            // Follows the same sequence as AuthenticateAdUser, for accounts without a directory
            // login. The server call takes no directory name and the connection message differs.
            // The 1.4 branch clears the session value at once, and 5 past-due uses are set instead
            // of 3.
            var response = new BoolMessageResponse();

                if (IsStmConfigured(technicianId))
                {
                    var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
                    try
                    {
                        // Stored before the tool-assignment check because MatchUserToServiceTool
                        // sends this session value to the server.
                        SessionHash[serviceTool] = authService.AuthenticationNonAdUserForDsm(technicianId, Encryption.Encrypt(password), serviceTool.GetDescription());
                        response.Value = DetermineAuthenticationSuccess(SessionHash[serviceTool]);
                        if (!response.Value)
                        {
                            response.Message = SessionHash[serviceTool];
                        }
                    }
                    catch (WebException ex)
                    {
                        response.Message = "1.3: Error Connecting to Server " + ex.Message + "Non MT users must be connected to the internet";
                        response.Value = false;
                    }

                    if (response.Value && !MatchUserToServiceTool(technicianId, serviceTool))
                    {
                        response.Value = false;
                        SessionHash[serviceTool] = "";

                        response.Message = "1.4: Technician has a valid account, but is not assigned to a Service Tool on the Administration Site.";
                    }

                    if (response.Value)
                    {
                        // Uses the same post-login order as the directory login: DRM refresh,
                        // users-file stamp, past-due uses, version sync, then machine attributes.
                        DownloadDrmDataIfAvailable(technicianId);
                        UpdateLastAuthentication(technicianId, serviceTool);
                        DSMUtilities.Utilities.SetPastDueUses(technicianId, 5);
                        UpdateSoftwareVersionNumber(technicianId, serviceTool);
                        UploadTechnicianAttributes(technicianId);
                    }

                    if (response.Value)
                    {
                        response.Message = "";
                        CachePassword(password);
                    }
                    else
                    {
                        SessionHash[serviceTool] = "";
                    }
                    return response;
                }

                response.Message = "1.1: STM is not configured for this user.  Please call SetupSynerexUser before authenticating";
                return response;
        }


        /// <summary>
        /// Gets the rights management data.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>String.</returns>
        public string GetRightsManagementData(string technicianId, ServiceTools serviceTool)
        {
            // Returns the serialized XML of the filtered DRM document. When the file or the tool
            // entry is missing, it returns a single Error element instead, so callers always get a
            // document string.
            var drm = GetRightsManagementDataDoc(technicianId, serviceTool);
            return drm.InnerXml;
        }

        /// <summary>
        /// Parses the specific service tool.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>XmlDocument.</returns>

        private XmlDocument GetRightsManagementDataDoc(string technicianId, ServiceTools serviceTool)
        {
            // The DRM file is named after the upper-cased id: "ab12" reads AB12.xml in the local
            // config folder. Its whole text is decrypted, then ParseServiceTool removes each
            // ApplicationSettings child not named for the requested tool.
            var rightsManagementData = new XmlDocument();

            var rightsMgmtPath = Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, technicianId.ToUpper() + ".xml");
            if (File.Exists(rightsMgmtPath))
            {
                TextReader reader = new StreamReader(rightsMgmtPath);

                var plainOldUserData = new XmlDocument();
                plainOldUserData.InnerXml = Encryption.Decrypt(reader.ReadToEnd());
                reader.Close();

                rightsManagementData = ParseServiceTool(plainOldUserData, serviceTool);
            }
            else
            {
                var errorElement = rightsManagementData.CreateElement("Error");
                errorElement.InnerText = "DRM document does not exist for this technician and service tool";
                rightsManagementData.AppendChild(errorElement);
            }

            // ParseServiceTool returns null when no ApplicationSettings child carries this tool's
            // name, and this branch turns that case into an Error document. The missing-file
            // branch above never produces null.
            if (rightsManagementData == null)
            {
                rightsManagementData = new XmlDocument();

                var errorElement = rightsManagementData.CreateElement("Error");
                errorElement.InnerText = "Specified service tool does not exist for this technician";
                rightsManagementData.AppendChild(errorElement);
            }

            return rightsManagementData;
        }

        /// <summary>
        /// Gets the DRM service tool element by viewname.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="viewElementName">The name of the view element.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <returns>System.String.</returns>
        public string GetDrmServiceToolElementByViewName(string technicianId, ServiceTools serviceTool, string viewElementName, string elementName)
        {
            try
            {
                // Finds the first Application element in the filtered DRM, then a child whose Name
                // attribute equals viewElementName ignoring case. It returns the InnerText of that
                // child's first element named elementName. If the view exists but the element does
                // not, FirstOrDefault gives null and the property access throws. The catch logs
                // this and the method returns null, as it also does when no view matches or the
                // DRM is an Error document.
                var viewList = GetRightsManagementDataDoc(technicianId, serviceTool).SelectSingleNode("//Application");

                if (viewList != null)
                {
                    foreach (XmlNode serviceToolWindowNode in viewList)
                    {
                        if (serviceToolWindowNode.Attributes != null)
                        {
                            if (serviceToolWindowNode.Attributes.Cast<XmlAttribute>().Any(y => y.Name.Equals("Name", StringComparison.InvariantCultureIgnoreCase) &&
                                                                                               y.Value.Equals(viewElementName, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                return serviceToolWindowNode.Cast<XmlNode>().FirstOrDefault(x => x.Name.Equals(elementName, StringComparison.InvariantCultureIgnoreCase)).InnerText;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Unable to find element '{0}' in view '{1}' for service tool '{2}", elementName, viewElementName, serviceTool), ex);
            }

            return null;
        }
        /// <summary>
        /// Gets the DRM service tool element by view. Use GetDrmServiceToolElementByViewName instead
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="viewName">The view name.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <returns>System.String.</returns>
        public string GetDrmServiceToolElementByView(string technicianId, ServiceTools serviceTool, string viewName, string elementName)
        {
            try
            {
                var viewList = GetRightsManagementDataDoc(technicianId, serviceTool).SelectSingleNode("//Application");

                if (viewList != null)
                {
                    foreach (XmlNode serviceToolWindowNode in viewList)
                    {
                        // Unlike GetDrmServiceToolElementByViewName, the view is matched on the
                        // element's own tag name rather than a Name attribute; viewName "Settings"
                        // matches a Settings element. Only the first matching element is examined,
                        // and a missing child element ends in null through the catch.
                        if (serviceToolWindowNode.Attributes != null && serviceToolWindowNode.Name.Equals(viewName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return serviceToolWindowNode.Cast<XmlNode>().FirstOrDefault(x => x.Name.Equals(elementName, StringComparison.InvariantCultureIgnoreCase)).InnerText;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Unable to find element '{0}' in view '{1}' for service tool '{2}", elementName, viewName, serviceTool), ex);
            }

            return null;
        }

        /// <summary>
        /// Gets the software version.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>String.</returns>
        public string GetSoftwareVersion(ServiceTools serviceTool)
        {
            // Delegates to the shared utility with the tool converted by ToUtility, passing this
            // instance's Logger along.
            return DSMUtilities.Utilities.GetAssemblyVersion(serviceTool.ToUtility(), Logger);
        }

        /// <summary>
        /// Uploads the user software information.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="version">The version.</param>
        public void UploadUserSoftwareInfo(string technicianId, ServiceTools serviceTool, string version)
        {
            // The server receives the tool's description text, not its enum name.
            var userService = _serviceLifeManager.InitializeServiceClient<IUserService>();
            userService.UpdateUserSoftwareInfo(technicianId, serviceTool.GetDescription(), version);
        }

        /// <summary>
        /// Determines whether STM is configured for the specified technician.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <returns><c>true</c> if [is STM configured] [the specified technician identifier]; otherwise, <c>false</c>.</returns>
        public bool IsSTMConfigured(string technicianId)
        {
            // Scans the decrypted users file for a User whose technicianID equals the id after
            // lower-casing both sides, so "AB12" matches "ab12". A missing file gives false. The
            // Users root and a technicianID attribute on each child are assumed present. The
            // private IsStmConfigured used by the login methods does the same scan but returns
            // false when the Users root is missing.
            var isConfigured = false;

            var plainOldUserData = new XmlDocument();
            var userfile = StaticUtilities.GetLocalUserAppDataDsmUsersFilePath;
            if (File.Exists(userfile))
            {
                TextReader reader = new StreamReader(userfile);
                plainOldUserData.InnerXml = Encryption.Decrypt(reader.ReadToEnd());
                reader.Close();

                foreach (XmlNode node in plainOldUserData["Users"].ChildNodes)
                {
                    if (node.Attributes["technicianID"].Value.ToLower() == technicianId.ToLower())
                    {
                        isConfigured = true;
                        break;
                    }
                }
            }

            return isConfigured;
        }

        /// <summary>
        /// Sets up an active directory user.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <returns>BoolMessageResponse.</returns>
        public BoolMessageResponse SetupSynerexUser(string technicianId, string userName, string password)
        {
            // Sets up a directory account. The server verifies the credentials, then IsDsmUser
            // checks that the account is assigned to at least one tool. On success the password is
            // cached and the technician is added to the local users file if absent. Attributes and
            // software version are then sent, the DRM document is downloaded and the DSM tool
            // entry is stamped. Every step here works against ServiceTools.DSM.
            var response = new BoolMessageResponse();
            var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
            try
            {
                SessionHash[ServiceTools.DSM] = authService.AuthenticationAdUser(technicianId, userName, Encryption.Encrypt(password));
                response.Value = DetermineAuthenticationSuccess(SessionHash[ServiceTools.DSM]);
                if (!response.Value)
                {
                    response.Message = SessionHash[ServiceTools.DSM];
                }
            }
            catch (WebException ex)
            {
                response.Message = "1.3: Error Connecting to Server " + ex.Message + " Synerex users must connect to the VPN to authenticate";
                response.Value = false;
            }

            if (response.Value)
            {
                // Runs only after a numeric server reply. A rejection here clears the DSM session
                // value and replaces the message with 1.4.
                if (!this.IsDsmUser(technicianId))
                {
                    response.Value = false;
                    SessionHash[ServiceTools.DSM] = "";
                    response.Message = "1.4: Technician is a valid Synerex User, but not assigned to a Service Tool on the Administration Site or is Disabled.";
                }
            }

            var stmConfigured = false;
            if (response.Value)
            {
                CachePassword(password);
                // Ensures the technician has a User entry before UpdateLastAuthentication below.
                // That method only updates or extends an existing entry and adds nothing for an
                // unknown technician.
                if (this.IsSTMConfigured(technicianId))
                {
                    stmConfigured = true;
                }
                else
                {
                    AddToDsmUsers(technicianId);
                    stmConfigured = true;
                }

                this.UploadTechnicianAttributes(technicianId);
                IUserService userService = _serviceLifeManager.InitializeServiceClient<IUserService>();
                userService.UpdateUserSoftwareInfo(technicianId, ServiceTools.DSM.GetDescription(), ClientUtilities.Utilities.SoftwareVersion);
                // The DRM document is fetched unconditionally here. Login instead uses
                // DownloadDrmDataIfAvailable, which skips the download when a local file exists
                // and the server reports no new data.
                DownloadDrmDocument(technicianId, userService);

                this.UpdateLastAuthentication(technicianId, ServiceTools.DSM);
                DSMUtilities.Utilities.SetPastDueUses(technicianId, 3);
            }

            // stmConfigured is set on every successful path above, so it mirrors response.Value.
            // Success clears the message; failure clears the DSM session value and keeps the error
            // text.
            if (stmConfigured)
            {
                response.Message = string.Empty;
            }
            else
            {
                SessionHash[ServiceTools.DSM] = string.Empty;
            }

            return response;
        }

        /// <summary>
        /// Sets up a user without an active directory account.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="password">The password.</param>
        /// <param name="code">The code.</param>
        /// <returns>BoolMessageResponse.</returns>
        public BoolMessageResponse SetupNonSynerexUser(string technicianId, string password, string code)
        {
            // Sets up an account without a directory login. The server call (ForgotPasswordDrm)
            // takes a code together with the new password, and a numeric reply counts as success.
            // This path has no IsDsmUser check. The remaining steps match the directory setup,
            // except that 5 past-due uses are set.
            bool stmConfigured = false;

            var response = new BoolMessageResponse();
            var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
            try
            {
                SessionHash[ServiceTools.DSM] = authService.ForgotPasswordDrm(technicianId, code, Encryption.Encrypt(password));
                response.Value = DetermineAuthenticationSuccess(SessionHash[ServiceTools.DSM]);
                if (!response.Value)
                {
                    response.Message = SessionHash[ServiceTools.DSM];
                }
            }
            catch (WebException ex)
            {
                response.Message = "1.3: Error Connecting to Server " + ex.Message + " Synerex users must connect to the VPN to authenticate";
                response.Value = false;
            }            

            if (response.Value)
            {
                CachePassword(password);
                if (this.IsSTMConfigured(technicianId))
                {
                    stmConfigured = true;
                }
                else
                {
                    AddToDsmUsers(technicianId);
                    stmConfigured = true;
                }

                this.UploadTechnicianAttributes(technicianId);
                IUserService userService = _serviceLifeManager.InitializeServiceClient<IUserService>();
                userService.UpdateUserSoftwareInfo(technicianId, ServiceTools.DSM.GetDescription(), ClientUtilities.Utilities.SoftwareVersion);
                DownloadDrmDocument(technicianId, userService);
                
                this.UpdateLastAuthentication(technicianId, ServiceTools.DSM);
                DSMUtilities.Utilities.SetPastDueUses(technicianId, 5);
            }

            if (stmConfigured)
            {
                response.Message = string.Empty;
            }
            else
            {
                SessionHash[ServiceTools.DSM] = string.Empty;
            }

            return response;
        }
        /// <summary>
        /// Gets the last time authenticated.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>System.Nullable&lt;DateTime&gt;.</returns>
        public DateTime? GetLastTimeAuthenticated(string technicianId, ServiceTools serviceTool)
        {
            DateTime? lastTimeAuthenticated = null;
            var authenticationVal = DSMUtilities.Utilities.GetUserAttribute(technicianId, serviceTool.ToUtility(), "LastAuthenticationDate");
            if (authenticationVal != "")
            {
                try
                {
                    var dateDouble = Convert.ToDouble(authenticationVal.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                    lastTimeAuthenticated = DateTime.FromOADate(dateDouble);
                }
                catch (Exception)
                {
                    lastTimeAuthenticated = null;
                }
            }

            return lastTimeAuthenticated;
        }
       
        /// <summary>
        /// Starts the DSM transfers.
        /// </summary>
        /// <returns><c>true</c> if the transfers were started, <c>false</c> otherwise.</returns>
        public bool StartDsmTransfers()
        {
            try
            {
                // Any exception while creating the message service or starting transfers is
                // swallowed and reported as false.
                var messageService = new MessageService();
                messageService.StartTransfers();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether [is DSM connected].
        /// </summary>
        /// <returns><c>true</c> if [is DSM connected]; otherwise, <c>false</c>.</returns>
        public bool IsDsmConnected()
        {
            try
            {
                // Transfers are started before the status is read, so checking connectivity also
                // starts transfers. Any exception makes the result false.
                var messageService = new MessageService();
                messageService.StartTransfers();
                return messageService.GetConnectionStatus();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the last time files were downloaded.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>DateTime.</returns>
        public DateTime GetLastTimeFilesDownloaded(ServiceTools serviceTool)
        {
            DateTime lastTimeUpdated;
            // Parses the date the same way as GetLastTimeAuthenticated, but a missing or
            // unparsable LastDownloadDate gives DateTime.MinValue instead of null. A null
            // attribute also ends there, because Replace throws inside the try.
            var dateDoubleString = DSMUtilities.Utilities.GetFileTransferAttribute(serviceTool.ToUtility(), "LastDownloadDate");
            try
            {
                lastTimeUpdated = DateTime.FromOADate(Convert.ToDouble(dateDoubleString.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)));
            }
            catch (Exception)
            {
                lastTimeUpdated = DateTime.MinValue;
            }

            return lastTimeUpdated;
        }

        /// <summary>
        /// Gets the last time files were uploaded.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>DateTime.</returns>
        public DateTime GetLastTimeFilesUploaded(ServiceTools serviceTool)
        {
            DateTime lastTimeUpdated;
            // Mirrors GetLastTimeFilesDownloaded for the LastUploadDate attribute, with the same
            // MinValue fallback.
            var dateDoubleString = DSMUtilities.Utilities.GetFileTransferAttribute(serviceTool.ToUtility(), "LastUploadDate");
            try
            {
                lastTimeUpdated = DateTime.FromOADate(Convert.ToDouble(dateDoubleString.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)));
            }
            catch (Exception)
            {
                lastTimeUpdated = DateTime.MinValue;
            }

            return lastTimeUpdated;
        }

        /// <summary>
        /// Gets the upload time span.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>System.Int32.</returns>

        public int GetUploadTimeSpan(string technicianId, ServiceTools serviceTool)
        {
            var timeSpan = -2; // If the value is not found in the DRM file the default value will be used instead
            // Parses the same way as GetAuthenticationTimeSpan, reading UploadPeriod instead.
            // Non-numeric text throws FormatException to the caller.
            var value = DSMUtilities.Utilities.GetApplicationAttributeFromDrm(technicianId, serviceTool.ToUtility(), "UploadPeriod");
            if (value != "")
            {
                timeSpan = Convert.ToInt32(value);
            }

            return timeSpan;
        }

        /// <summary>
        /// Gets the list of queued files.
        /// </summary>
        /// <param name="serviceToolName">Name of the service tool.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetListOfQueuedFiles(ServiceTools serviceToolName)
        {
            // Reads the decrypted file-transfer config and finds each ServiceTools child whose
            // name attribute equals the tool description, ignoring case. It collects the LocalPath
            // text of every entry in that child's UploadQueue. A missing file or queue gives an
            // empty list; each queued entry is expected to have a LocalPath element.
            var listOfQueuedFiles = new List<string>();

            var filepath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;
            var doc = new XmlDocument();
            if (File.Exists(filepath))
            {
                using (TextReader reader = new StreamReader(filepath))
                {
                    doc.InnerXml = Encryption.Decrypt(reader.ReadToEnd());
                    reader.Close();
                }
               
                foreach (XmlNode serviceToolNode in doc["ServiceTools"].ChildNodes)
                {
                    if (serviceToolNode.Attributes["name"].Value.Equals(serviceToolName.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        var filesToDownload = serviceToolNode["UploadQueue"];
                        if (filesToDownload != null)
                        {
                            foreach (XmlNode node in filesToDownload.ChildNodes)
                            {
                                listOfQueuedFiles.Add(node["LocalPath"].InnerText);
                            }
                        }
                    }
                }
            }

            return listOfQueuedFiles;
        }

        /// <summary>
        /// Clears the queued files.
        /// </summary>
        /// <param name="serviceToolName">Name of the service tool.</param>
        /// <returns>System.Int32.</returns>
        public int ClearQueuedFiles(ServiceTools serviceToolName)
        {
            // Empties the tool's UploadQueue in memory and writes the config back only when
            // something was removed, so clearing an empty queue leaves the file untouched. If
            // several tool nodes share the name, each queue is emptied but the returned count
            // comes from the last one that had a queue.
            int removedCount = 0;

            var filepath = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;
            var doc = new XmlDocument();
            if (File.Exists(filepath))
            {
                TextReader reader = new StreamReader(filepath);
                doc.InnerXml = Encryption.Decrypt(reader.ReadToEnd());
                reader.Close();
                foreach (XmlNode serviceToolNode in doc["ServiceTools"].ChildNodes)
                {
                    if (serviceToolNode.Attributes["name"].Value.Equals(serviceToolName.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        var filesToDownload = serviceToolNode["UploadQueue"];
                        if (filesToDownload != null)
                        {
                            removedCount = filesToDownload.ChildNodes.Count;
                            filesToDownload.RemoveAll();
                        }
                    }
                }
            }

            if (removedCount > 0)
            {
                // The encrypted XML goes to the stage path first. UpdateConfigFileFromStage then
                // receives the stage path, the live path and IsFileTransferFileCorrect as the
                // check. The live file is not written directly here.
                var stageLocation = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath;
                DSMUtilities.Utilities.WriteToFile(stageLocation, Encryption.Encrypt(doc.InnerXml));
                DSMUtilities.Utilities.UpdateConfigFileFromStage(stageLocation, filepath, x => DSMUtilities.Utilities.IsFileTransferFileCorrect(x));
            }

            return removedCount;
        }

        /// <summary>
        /// Clears the file from the upload queue.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>System.Boolean.</returns>
        public bool ClearFileFromUploadQueue(ServiceTools serviceTool, string fileName)
        {
            // Removal is done entirely by the shared utility, whose result is returned.
            return DSMUtilities.Utilities.ClearFileFromUploadQueue(serviceTool.ToUtility(), fileName);
        }

        /// <summary>
        /// Adds the file to upload queue.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="serverFilePath">The server file path.</param>
        public void AddFileToUploadQueue(ServiceTools serviceTool, string localFilePath, string serverFilePath)
        {
            // Plain files are queued without the isProductFile attribute.
            AddFileToUploadQueueDetailed(serviceTool, localFilePath, serverFilePath, false);
        }

        /// <summary>
        /// Adds the file to upload queue.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="serverFilePath">The server file path.</param>
        /// <param name="isProductFile">if set to <c>true</c> [is product file].</param>
        public void AddFileToUploadQueueDetailed(ServiceTools serviceTool, string localFilePath, string serverFilePath, bool isProductFile)
        {
            // updateFile stays true only when the existing config already had this tool. Each
            // recursive branch below creates the missing file or tool entry and re-runs this
            // method, which appends the entry and writes the file. The branch then clears the flag
            // so this outer call does not overwrite that write with its own older document.
            bool updateFile = true;

            var doc = new XmlDocument();
            var fileTransferFile = StaticUtilities.GetLocalUserAppDataFileTransferFilePath;
            if (File.Exists(fileTransferFile))
            {
                TextReader reader = new StreamReader(fileTransferFile);
                doc.InnerXml = Encryption.Decrypt(reader.ReadToEnd());
                reader.Close();
                var nodes = doc["ServiceTools"].ChildNodes;
                bool serviceToolFound = false;
                foreach (XmlNode serviceToolNode in nodes)
                {
                    if (serviceToolNode.Attributes["name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        serviceToolFound = true;
                        bool foundUploadQueue = true;
                        var uploadQueue = serviceToolNode["UploadQueue"];
                        if (uploadQueue == null)
                        {
                            foundUploadQueue = false;
                            uploadQueue = doc.CreateElement("UploadQueue");
                        }

                        // Builds a File element with a name attribute and LocalPath and ServerPath
                        // children. The name is the text after the last backslash of the local
                        // path: C:\data\r.xml gives r.xml. isProductFile is written only when
                        // true, as the text "True" from bool.ToString.
                        var file = doc.CreateElement("File");
                        var attribute = doc.CreateAttribute("name");
                        attribute.Value = GetFileName(localFilePath);
                        file.Attributes.Append(attribute);
                        if (isProductFile)
                        {
                            var isProductFileAttribute = doc.CreateAttribute("isProductFile");
                            isProductFileAttribute.Value = isProductFile.ToString();
                            file.Attributes.Append(isProductFileAttribute);
                        }
                        
                        var localPath = doc.CreateElement("LocalPath");
                        var localPathText = doc.CreateTextNode(localFilePath);
                        localPath.AppendChild(localPathText);
                        file.AppendChild(localPath);
                        var serverPath = doc.CreateElement("ServerPath");
                        var serverPathText = doc.CreateTextNode(serverFilePath);
                        serverPath.AppendChild(serverPathText);
                        file.AppendChild(serverPath);
                        uploadQueue.AppendChild(file);
                        // A newly created UploadQueue is attached only after its first File is
                        // appended; an existing queue is already in the tree.
                        if (!foundUploadQueue)
                        {
                            serviceToolNode.AppendChild(uploadQueue);
                        }
                        
                    }
                }

                if (!serviceToolFound)
                {
                    DSMUtilities.Utilities.AddServiceToolToFileTransferConfig(serviceTool.ToUtility());
                    AddFileToUploadQueueDetailed(serviceTool, localFilePath, serverFilePath, isProductFile);
                    updateFile = false;
                }
            }
            else
            {
                DSMUtilities.Utilities.CreateFileTransferConfig();
                AddFileToUploadQueueDetailed(serviceTool, localFilePath, serverFilePath, isProductFile);
                updateFile = false;
            }

            if (updateFile)
            {
                var stageLocation = StaticUtilities.GetLocalUserAppDataStageFileTransferFilePath;
                DSMUtilities.Utilities.WriteToFile(stageLocation, Encryption.Encrypt(doc.InnerXml));
                DSMUtilities.Utilities.UpdateConfigFileFromStage(stageLocation, fileTransferFile, x => DSMUtilities.Utilities.IsFileTransferFileCorrect(x));
            }
        }

        /// <summary>
        /// Adds a device file to the upload queue and records a service event for the device.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="serverFilePath">The server file path.</param>
        /// <param name="deviceSerialNumber">The device serial number.</param>
        /// <param name="customerId">The customer identifier.</param>
        /// <returns>System.Boolean.</returns>
        public bool AddDeviceFileToUploadQueue(ServiceTools serviceTool, string localFilePath, string serverFilePath, string deviceSerialNumber, string customerId)
        {
            // The device is looked up by customer and serial number first. Only when it exists is
            // the file queued and a "Service Tool File Upload" event recorded, with updateDevice
            // true. The event's File joins the tool's enum name, the server path and the file
            // name: DSM, Reports and C:\x\r.xml give DSM\Reports\r.xml. The result tells whether
            // the device was found.
            var device = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>().Call(x => x.GetDeviceByCustomerAndSerialNumber(customerId, deviceSerialNumber));
            if (device != null)
            {
                AddFileToUploadQueueDetailed(serviceTool, localFilePath, serverFilePath, false);

                var serviceEvent = new Models.ServiceEvent
                {
                    EventName = "Service Tool File Upload",
                    File = serviceTool + "\\" + serverFilePath + "\\" + ClientUtilities.Utilities.GetFileName(localFilePath)
                };

                Models.ServiceEvent.Add(customerId, deviceSerialNumber, serviceEvent, true);
            }

            return device != null;
        }

        /// <summary>
        /// Gets the number of downloads available.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>System.Int32.</returns>
        public int GetNumberOfDownloadsAvailable(ServiceTools serviceTool)
        {
            // The last downloaded sequence number stored for the tool is sent to the server; it is
            // -1 when the attribute is empty. A stored value that is not an integer makes
            // Convert.ToInt32 throw. The server's int reply is returned as is, and a WebException
            // from that call gives -1.
            var serviceToolSequenceNumberString = DSMUtilities.Utilities.GetFileTransferAttribute(serviceTool.ToUtility(), "LastDownloadSequenceNumber"); //get last sequence number from ServiceToolFileTransfer File
            var serviceToolSequenceNumber = -1;
            if (serviceToolSequenceNumberString != "")
            {
                serviceToolSequenceNumber = Convert.ToInt32(serviceToolSequenceNumberString);
            }

            var fileService = _serviceLifeManager.InitializeServiceClient<IFileService>();
            int sequenceNumber;
            try
            {
                sequenceNumber = fileService.GetNumberOfDownloadsAvailable(serviceTool.GetDescription(), serviceToolSequenceNumber, DSMUtilities.Utilities.ConfigurationData.UserName); //get the value from the server of what the current sequence number is
            }
            catch (WebException)
            {
                sequenceNumber = -1;
            }

            return sequenceNumber;
        }

        /// <summary>
        /// Gets the directory contents.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="subdirectory">The subdirectory.</param>
        /// <returns>List&lt;System.String&gt;.</returns>

        public List<string> GetDirectoryContents(ServiceTools serviceTool, string subdirectory)
        {
            // Strips one trailing quote from the subdirectory before the call. The DMZ request
            // carries an encrypted fixed string, the tool description and the subdirectory. A null
            // reply becomes an empty list, so callers never receive null.
            subdirectory = CleanDirectoryName(subdirectory);

            var dmzService = _serviceLifeManager.InitializeServiceClient<IDmzService>();
            var directories = dmzService.GetDirectoryContents(Encryption.Encrypt("DMZ_SERVICE_KEY"), serviceTool.GetDescription(), subdirectory);

            List<string> list = new List<string>();

            if (directories != null)
            {
                list.AddRange(directories);
            }

            return list;
        }

        /// <summary>
        /// Gets the file list.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="subdirectory">The subdirectory.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetFileList(ServiceTools serviceTool, string subdirectory, string fileName)
        {
            // Prepares the subdirectory the same way as GetDirectoryContents and passes the file
            // name on as given. A null reply becomes an empty list.
            subdirectory = CleanDirectoryName(subdirectory);

            var dmzService = _serviceLifeManager.InitializeServiceClient<IDmzService>();
            var files = dmzService.GetFileList(Encryption.Encrypt("DMZ_SERVICE_KEY"), serviceTool.GetDescription(), subdirectory, fileName);

            List<string> list = new List<string>();

            if (files != null)
            {
                list.AddRange(files);
            }

            return list;
        }

        /// <summary>
        /// Gets the specific user information.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <returns>UserInformation.</returns>
        public Models.UserInformation GetSpecificUserInformation(string technicianId)
        {
            // Both user-information methods map the utility result to the service contract through
            // ToContract. This one passes the technician id; the next calls the parameterless
            // overload.
            return DSMUtilities.Utilities.GetUserInformation(technicianId).ToContract();
        }

        /// <summary>
        /// Gets the user information.
        /// </summary>
        /// <returns>UserInformation.</returns>
        public Models.UserInformation GetUserInformation()
        {
            return DSMUtilities.Utilities.GetUserInformation().ToContract();
        }

        /// <summary>
        /// Gets the model types.
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetModelTypes()
        {
            return ModelType.GetModelTypes();
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="manfacturer">The manufacturer.</param>
        /// <returns>Model.</returns>
        public Model GetModel(string modelName, string manfacturer)
        {
            return Model.GetModel(modelName, manfacturer);
        }

        /// <summary>
        /// Gets the model list.
        /// </summary>
        /// <param name="modelType">Type of the model.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetModelList(string modelType)
        {
            // An empty manufacturer string is passed here; GetModelListByManufacturer calls the
            // same method with a real manufacturer.
            return Model.GetModelList(modelType, "");
        }

        /// <summary>
        /// Gets the model list by manufacturer.
        /// </summary>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <param name="modelType">Type of the model.</param>
        /// <returns>List&lt;System.String&gt;.</returns>         
        public List<string> GetModelListByManufacturer(string manufacturer, string modelType)
        {
            return Model.GetModelList(modelType, manufacturer);
        }

        /// <summary>
        /// Gets the configurations by model.
        /// </summary>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>List&lt;ConfigurationWeighing&gt;.</returns>         
        public List<ConfigurationWeighing> GetConfigurationsByModel(string modelName, string manufacturer)
        {
            return ConfigurationWeighing.GetConfigurationsByModelName(modelName, manufacturer);
        }

        /// <summary>
        /// Gets the model list by Godot.
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetModelListByGodot()
        {
            return Model.GetModelListByGodot();
        }

        /// <summary>
        /// Gets the model weighing configuration.
        /// </summary>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>Model.</returns>
        public Model GetModelWeighingConfiguration(string modelName, string configuration, string manufacturer)
        {
            return Model.GetModelWeighingConfiguration(modelName, configuration, manufacturer);
        }

        /// <summary>
        /// Gets the manufacturer list.
        /// </summary>
        /// <param name="modelType">Type of the model.</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetManufacturerList(string modelType)
        {
            return Manufacturer.GetManufacturers(modelType);
        }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>List&lt;Device&gt;.</returns>
        public List<Device> GetDevices(string serialNumber)
        {
            return Device.GetAll(serialNumber);
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>Device.</returns>
        public Device GetDevice(string customerId, string serialNumber)
        {
            return Device.Get(customerId, serialNumber);
        }
        /// <summary>
        /// Gets the tasks.
        /// </summary>
        /// <param name="serviceEventSequenceNumber">The service event sequence number.</param>
        /// <returns>List&lt;ServiceTask&gt;.</returns>
        [Obsolete]
        public List<ServiceTask> GetTasks(int serviceEventSequenceNumber)
        {
            // Marked obsolete and returns null for every sequence number, so callers must handle a
            // null list.
            return null;
        }

        /// <summary>
        /// Gets the device list.
        /// </summary>
        /// <param name="modelType">Type of the model.</param>
        /// <returns>List&lt;System.String&gt;.</returns>         
        public List<string> GetDeviceList(string modelType)
        {
            return Device.GetDeviceList(modelType);
        }

        /// <summary>
        /// Gets the devices by customer identifier.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <returns>List&lt;Device&gt;.</returns>
        public List<Device> GetDevicesByCustomerId(string customerId)
        {
            return Device.GetDevicesByCustomerId(customerId);
        }

        /// <summary>
        /// Gets the devices by customer identifier and model types.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="modelTypes">The model types.</param>
        /// <param name="loadConfiguration">if set to <c>true</c> [load configuration].</param>
        /// <returns>List&lt;Device&gt;.</returns>
        public List<Device> GetDevicesByCustomerIdAndModelTypes(string customerId, IEnumerable<string> modelTypes, bool loadConfiguration)
        {
            return Device.GetDevicesByCustomerIdAndModelTypes(customerId, modelTypes, loadConfiguration);
        }

        /// <summary>
        /// Gets all devices, optionally filtered by customer.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <returns>List&lt;Device&gt;.</returns>
        public List<Device> GetFastAllDevices(string customerId = "")
        {
            // Loads all devices, then filters in memory by exact, case-sensitive customer id. A
            // null or empty id returns the full list.
            var devices = Device.GetFastAllDevices();
            if (!string.IsNullOrEmpty(customerId))
            {
                return devices.Where(x => x.CustomerId == customerId).ToList();
            }

            return devices;
        }

        /// <summary>
        /// Gets the customer by identifier.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <returns>Customer.</returns>
        public Customer GetCustomerById(string customerId)
        {
            return Customer.GetCustomerById(customerId);
        }

        /// <summary>
        /// Gets the customers by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>List&lt;Customer&gt;.</returns>
        public List<Customer> GetCustomersByName(string name)
        {
            // Passing false here and true in GetCustomersByPartialName is the only difference
            // between the two methods.
            return Customer.GetCustomersByName(name, false);
        }

        /// <summary>
        /// Gets the customers associated with device.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>List&lt;Customer&gt;.</returns>
        public List<Customer> GetCustomersAssociatedWithDevice(string serialNumber)
        {
            return Customer.GetCustomersAssociatedWithDevice(serialNumber);
        }

        /// <summary>
        /// Gets the customers by partial name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>List&lt;Customer&gt;.</returns>
        public List<Customer> GetCustomersByPartialName(string name)
        {
            return Customer.GetCustomersByName(name, true);
        }

        /// <summary>
        /// Gets all customers.
        /// </summary>
        /// <returns>List&lt;Customer&gt;.</returns>
        public List<Customer> GetFastAllCustomers()
        {
            return Customer.GetFastAllCustomers();
        }

        /// <summary>
        /// Gets the fast customers.
        /// </summary>
        /// <param name="skip">The skip.</param>
        /// <param name="count">The count.</param>
        /// <returns>List&lt;Customer&gt;.</returns>
        public List<Customer> GetFastCustomers(int skip, int count)
        {
            // Returns null whatever skip and count are.
            return null;
        }

        /// <summary>
        /// Gets the service provider data.
        /// </summary>
        /// <param name="serviceProviderId">The service provider identifier.</param>
        /// <returns>ServiceProvider.</returns>
        public ServiceProvider GetServiceProviderData(string serviceProviderId)
        {
            // Copies the provider's fields into the service contract. Address3 is always null, and
            // the provider's Number becomes ServiceProviderId.
            var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
            var provider = authService.GetServiceProviderData(serviceProviderId);
            return new ServiceProvider
            {
                Address1 = provider.Address1,
                Address2 = provider.Address2,
                Address3 = null,
                Name = provider.Name,
                Phone = provider.Phone,
                ServiceProviderId = provider.Number
            };
        }

        /// <summary>
        /// Gets the service tool for a service event file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>System.String.</returns>
        public string GetServiceToolForServiceEventFile(string file)
        {
            // Asks the DMZ service which tool a service event file belongs to and returns its
            // answer unchanged.
            var dmzService = _serviceLifeManager.InitializeServiceClient<IDmzService>();
            return dmzService.GetFileServiceTool(file);
        }

        /// <summary>
        /// Writes the activity log.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="message">The message.</param>
        /// <param name="areaOccurred">The area occurred.</param>
        /// <param name="isError">if set to <c>true</c> [is error].</param>
        public void WriteActivityLog(ServiceTools serviceTool, string message, string areaOccurred, bool isError)
        {
            // Stamped with local time (DateTime.Now) at the moment of the call, then saved through
            // ActivityLog.Save.
            ActivityLog sal = new ActivityLog
            {
                ServiceTool = serviceTool,
                Message = message,
                AreaOccurred = areaOccurred,
                TimeStamp = DateTime.Now,
                IsError = isError
            };
            sal.Save();
        }

        /// <summary>
        /// Adds the service event.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="serv">The serv.</param>
        /// <param name="updateDevice">if set to <c>true</c> [update device].</param>
        /// <returns>System.Boolean.</returns>
        public bool AddServiceEvent(string customerId, string serialNumber, ServiceEvent serv, bool updateDevice)
        {
            // Passes straight through to the model's static Add; AddDeviceFileToUploadQueue makes
            // the same call with updateDevice set to true.
            return Models.ServiceEvent.Add(customerId, serialNumber, serv, updateDevice);
        }

        /// <summary>
        /// Adds the service file.
        /// </summary>
        /// <param name="deviceSerialNumber">The device serial number.</param>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="serviceDocumentType">Type of the service document.</param>
        /// <param name="serviceFileLocation">The service file location.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="modelName">Name of the model.</param>
        /// <returns>System.Boolean.</returns>
        public bool AddServiceFile(string deviceSerialNumber, string customerId, ServiceDocumentType serviceDocumentType, string serviceFileLocation, ServiceTools serviceTool, string modelName)
        {
            // Checks run in this order: serial number, file location, document type, device
            // existence, then the file on disk. The first failure throws. When customerId is
            // empty, the device is looked up by serial number alone and the first match is taken.
            if (string.IsNullOrEmpty(deviceSerialNumber))
            {
                throw new ArgumentNullException(deviceSerialNumber, @"SerialNumber Cannot Be Null");
            }

            if (string.IsNullOrEmpty(serviceFileLocation))
            {
                throw new ArgumentNullException(serviceFileLocation, @"ServiceFileLocation Cannot Be Null");
            }

            if (string.IsNullOrEmpty(serviceDocumentType))
            {
                throw new ArgumentNullException(serviceFileLocation, @"ServiceDocumentType Cannot Be Null");
            }

            if ((string.IsNullOrEmpty(customerId) ? this.GetDevices(deviceSerialNumber).FirstOrDefault() : this.GetDevice(customerId, deviceSerialNumber)) == null)
            {
                throw new ArgumentException(string.Format("Parameter SerialNumber {0} Does Not Exist In TechnicianDashboard!", deviceSerialNumber), deviceSerialNumber);
            }

            if (!File.Exists(serviceFileLocation))
            {
                throw new FileNotFoundException("Parameter ServiceFileLocation File Could Not Be Found!", serviceFileLocation);
            }

            string docTypeFolder = Path.Combine(StaticUtilities.LocalUserAppDataPath, "ServiceDocuments");
            if (!Directory.Exists(docTypeFolder))
            {
                Directory.CreateDirectory(docTypeFolder);
            }

            docTypeFolder = Path.Combine(docTypeFolder, serviceDocumentType.SystemName);
            if (!Directory.Exists(docTypeFolder))
            {
                Directory.CreateDirectory(docTypeFolder);
            }

            var now = DateTime.Now;
            // The file name follows serial-MM-dd-yyyy HH-mm-ss-doctype[-model].xml, with invalid
            // file-name characters replaced by '_'. Serial "SN/1", type "Cal" and model "M5" give
            // SN_1-<timestamp>-Cal-M5.xml. A file already at that name is deleted before the copy.
            string newFileName = CleanseForFilename(deviceSerialNumber) + "-" + DateTime.Now.ToString("MM-dd-yyyy HH-mm-ss") + "-" + CleanseForFilename(serviceDocumentType);
            if (!string.IsNullOrEmpty(modelName))
            {
                newFileName += "-" + CleanseForFilename(modelName);
            }

            newFileName += ".xml";

            var filePath = Path.Combine(docTypeFolder, newFileName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            // A failed copy is only logged. The ServiceDataFile record is still inserted with the
            // destination path, and the method still returns true.
            try
            {
                File.Copy(serviceFileLocation, filePath, true);
            }
            catch (Exception ex)
            {
                Logger.Error(@"Unable to copy input service file to destination (" + serviceFileLocation + ") -> (" + filePath + ")", ex);
            }

            var serviceDataFile = new ServiceDataFile
            {
                CustomerID = customerId,
                SerialNumber = deviceSerialNumber,
                ModelName = modelName,
                DateCreated = now,
                FilePath = filePath,
                ServiceTool = serviceTool,
                ServiceDocType = serviceDocumentType
            };

            serviceDataFile.Insert();
            return true;
        }

        /// <summary>
        /// Gets the local files.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>List&lt;ServiceFileData&gt;.</returns>
        public List<ServiceFileData> GetLocalFiles(ServiceTools serviceTool)
        {
            return ServiceFileData.Get(serviceTool);
        }

        /// <summary>
        /// Sets the cell ID.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="cellId">The cell id.</param>
        /// <returns>System.Boolean.</returns>
        public bool UpdateCellId(string customerId, string serialNumber, string cellId)
        {
            return Device.UpdateCellId(customerId, serialNumber, cellId);
        }

        /// <summary>
        /// Updates the user attributes.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="attributeType">Type of the attribute.</param>
        /// <param name="values">The values.</param>
        /// <returns>System.Boolean.</returns>
        public bool UploadTechnicianAttributes(string technicianId, string attributeType, List<KeyValuePair<string, string>> values)
        {
            // Public entry point for any attribute set; the private overload below uploads machine
            // information under the type "MachineInfo".
            return this.UploadTechnicianAttributesInternal(technicianId, attributeType, values);
        }

        /// <summary>
        /// Uploads the user attributes.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <returns>System.Boolean.</returns>
        private bool UploadTechnicianAttributes(string technicianId)
        {
            try
            {
                // Collects machine details and appends the current translation language name. Any
                // exception during collection or upload is logged to Logger and saved as an error
                // ActivityLog for the DSM tool. The method then returns false instead of throwing,
                // and the login and setup callers ignore the result, so this step never fails
                // them.
                var machineDetails = ClientUtilities.Utilities.GetUserMachineDetails();
                machineDetails.Add(new KeyValuePair<string, string>("Technician Dashboard Language Setting", TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Name));
                machineDetails.Add(new KeyValuePair<string, string>("Technician Dashboard Language Setting", TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Name));

                return this.UploadTechnicianAttributesInternal(technicianId, "MachineInfo", machineDetails);
            }
            catch (Exception e)
            {
                this.Logger.Error("Error collecting user machine information", e);
                new ActivityLog
                {
                    AreaOccurred = "UploadTechnicianAttributes",
                    IsError = true,
                    Message = $"Error collecting user machine information: {e}",
                    ServiceTool = ServiceTools.DSM,
                    TimeStamp = DateTime.Now
                }.Save();
            }

            return false;
        }

        private bool UploadTechnicianAttributesInternal(string technicianId, string attributeType, List<KeyValuePair<string, string>> values)
        {
            // Each key/value pair becomes a NameValuePair in a new list, and the server's bool
            // reply is returned as is.
            var userService = this._serviceLifeManager.InitializeServiceClient<IUserService>();
            return userService.UpdateUserAttributeSet(
                technicianId,
                attributeType,
                values.Select(x => new VALTEMEX.Server.DSM.Service.Contracts.DataContracts.NameValuePair() { Name = x.Key, Value = x.Value }).ToList());
        }

        /// <summary>
        /// Downloads the specific file.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="localDirectory">The local directory.</param>
        /// <param name="serverPath">The server path.</param>
        /// <returns>System.Boolean.</returns>
        public bool DownloadSpecificFile(ServiceTools serviceTool, string localDirectory, string serverPath)
        {
            try
            {
                // Requests one file by server path into the given local directory; any exception
                // becomes false.
                MessageService messageService = new MessageService();
                messageService.DownloadSpecificFile(new FileData { ServiceTool = serviceTool.GetDescription(), ServerPath = serverPath, LocalDirectory = localDirectory });
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the file sequence number.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        /// <returns>System.Boolean.</returns>
        public bool SetFileSequenceNumber(ServiceTools serviceTool, int sequenceNumber)
        {
            // Writes the new sequence number, reads it back and reports whether the stored text
            // parses to the same value. int.TryParse sets the out value to 0 when parsing fails,
            // so the -1 initialization does not survive a failed read.
            DSMUtilities.Utilities.UpdateFileTransferAttribute(serviceTool.ToUtility(), "LastDownloadSequenceNumber", sequenceNumber.ToString());
            var actualSequenceNumber = -1;
            int.TryParse(DSMUtilities.Utilities.GetFileTransferAttribute(serviceTool.ToUtility(), "LastDownloadSequenceNumber"), out actualSequenceNumber);
            return sequenceNumber == actualSequenceNumber;
        }

        /// <summary>
        /// Sets the service tool readiness.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="ready">if set to <c>true</c> [ready].</param>
        /// <param name="message">The message.</param>
        /// <returns>System.Boolean.</returns>
        public bool SetServiceToolReadiness(ServiceTools serviceTool, bool ready, string message)
        {
            // Either marks the tool ready or records why it is not. The result is true on both
            // paths; exceptions from the proxy calls propagate.
            if (ready)
            {
                SetReady(serviceTool);
            }
            else
            {
                SetNotReadyMessage(serviceTool, message);
            }

            return true;
        }

        /// <summary>
        /// Encrypts the specified value.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>System.String.</returns>
        public string Encrypt(string val)
        {
            // Exposes the same Encryption routines this class uses for its local files and cached
            // password.
            return Encryption.Encrypt(val);
        }

        /// <summary>
        /// Decrypts the specified value.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>System.String.</returns>
        public string Decrypt(string val)
        {
            return Encryption.Decrypt(val);
        }

        /// <summary>
        /// Generates the token.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GenerateToken()
        {
            // Issues a token whose subject is the DSM tool's description text.
            return _tokenStore.IssueToken(ServiceTools.DSM.GetDescription()).Value;
        }

        /// <summary>
        /// Generates the token for.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <returns>System.String.</returns>
        /// <exception cref="NotSupportedException"></exception>
        public string GenerateTokenFor(string subject)
        {
            // Enum.TryParse with ignoreCase resolves "dsm" to ServiceTools.DSM, and it also
            // accepts numeric text such as "0" as that numeric value. Text that does not parse
            // throws NotSupportedException rather than returning null.
            ServiceTools parsedSubject;
            if (Enum.TryParse(subject, true, out parsedSubject))
            {
                return _tokenStore.IssueToken(parsedSubject.GetDescription()).Value;
            }

            throw new NotSupportedException(subject + " not supported");
        }

        /// <summary>
        /// Determines whether [is token valid] [the specified token].
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="token">The token.</param>
        /// <returns><c>true</c> if [is token valid] [the specified token]; otherwise, <c>false</c>.</returns>
        public bool IsTokenValid(ServiceTools serviceTool, string token)
        {
            try
            {
                // The facade checks the token against the tool's description. Valid or Warn gives
                // true, and any exception thrown during validation gives false.
                return AcceptableValidationResults.Contains(_tokenFacade.Validate(serviceTool.GetDescription(), token));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Resets the password.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns><c>true</c> if the reset was requested, <c>false</c> otherwise.</returns>
        public bool ResetPassword(string userId)
        {
            // The server call's outcome is seen only through exceptions: any exception gives
            // false, and normal completion gives true.
            var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();

            try
            {
                authService.ForgotPassword(userId);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the service files.
        /// </summary>
        /// <returns>List&lt;ServiceDataFile&gt;.</returns>
        public List<ServiceDataFile> GetServiceFiles()
        {
            return ServiceDataFile.Get();
        }

        /// <summary>
        /// Deletes the service data file.
        /// </summary>
        /// <param name="serviceDataFile">The service data file.</param>
        public void DeleteServiceDataFile(ServiceDataFile serviceDataFile)
        {
            // The stored record is deleted first. Removing the file on disk afterwards is best
            // effort, and any error there is swallowed, so it does not surface as a failure of the
            // record deletion.
            ServiceDataFile.Delete(serviceDataFile.ID);
            try
            {
                if (File.Exists(serviceDataFile.FilePath))
                {
                    File.Delete(serviceDataFile.FilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Gets the type of the service document.
        /// </summary>
        /// <param name="serviceDocumentType">Type of the service document.</param>
        /// <returns>ServiceDocumentType.</returns>
        public ServiceDocumentType GetServiceDocumentType(string serviceDocumentType)
        {
            return ServiceDocumentType.Get(serviceDocumentType);
        }

        /// <summary>
        /// Gets the type of the service document.
        /// </summary>
        /// <returns>List&lt;ServiceDocumentType&gt;.</returns>
        public List<ServiceDocumentType> GetServiceDocumentTypes()
        {
            return ServiceDocumentType.Get();
        }

        /// <summary>
        /// Checks the connection status.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns><c>true</c> if connected, <c>false</c> otherwise.</returns>
        public bool CheckConnectionStatus(string userName)
        {
            // Passes the user name straight to the authentication service; unlike
            // CheckConnectionStatusForTool, exceptions propagate.
            var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
            return authService.CheckConnectionStatus(userName);
        }

        /// <summary>
        /// Checks the connection status for tool.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="serviceTools">The service tools.</param>
        /// <returns><c>true</c> if connected, <c>false</c> otherwise.</returns>
        public bool CheckConnectionStatusForTool(string userName, List<string> serviceTools)
        {
            // Any exception gives false, including a null serviceTools list failing at ToArray
            // inside the try.
            var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
            try
            {
                return authService.CheckConnectionStatusForTools(userName, serviceTools.ToArray());
            }
            catch (Exception ex) { }

            return false;
        }
        #endregion

        #region New Methods

        /// <summary>
        /// Wraps each equipment entity from the local process in an Equipment model and
        /// materializes the list.
        /// </summary>
        public List<Equipment> GetAllEquipment()
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IEquipmentProcess>().Call(x => x.GetAllEquipments()).Select(x => new Equipment(x)).ToList();
        }

        /// <summary>
        /// Fetches the type through a typed identifier; only its Id and Name are copied into the
        /// contract.
        /// </summary>
        public EquipmentType GetEquipmentTypeById(long id)
        {
            var equipType = DSMUtilities.Proxy.Current.Factory.CreateProxy<IEquipmentTypeProcess>().
                Call(x => x.GetEquipmentType(new Identifier<IEquipmentType>(id)));
            return new EquipmentType() { Id = equipType.EntityId.Id, Name = equipType.Name };
        }

        /// <summary>
        /// Persistence is delegated to the model's own Save.
        /// </summary>
        public void SaveEquipment(Equipment equipment)
        {
            equipment.Save();
        }

        /// <summary>
        /// Makes one proxy and one UpdateEquipmentIsFavorite call per dictionary entry. The key is
        /// the equipment id and the value its favorite flag.
        /// </summary>
        public void SaveFavoriteEquipment(Dictionary<long, bool> equipmentFavoriteList)
        {
            foreach (var item in equipmentFavoriteList)
            {
                DSMUtilities.Proxy.Current.Factory.CreateProxy<IEquipmentProcess>().Call<bool>(x => x.UpdateEquipmentIsFavorite(item.Key, item.Value));
            }
        }

        /// <summary>
        /// Each contract is mapped to a business CertificationCase, with a typed identifier built
        /// from its Id, and saved separately through AddUpdateCertificationCase on a single proxy.
        /// </summary>
        public void SaveCertificationCases(List<CertificationCase> certificationCase)
        {
            var process = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICertificationCaseProcess>();
            foreach (var item in certificationCase)
            {
                var cert = item;
                process.Call(x => x.AddUpdateCertificationCase(new VALTEMEX.Client.BELDAVIK.Business.Entities.CertificationCase { EntityId = new Identifier<ICertificationCase>(cert.Id), CaseNumber = cert.CaseNumber, ServerId = cert.ServerId, IsDeleted = cert.IsDeleted, IsDefault = cert.IsDefault }));
            }
        }

        /// <summary>
        /// The lookup takes the technician flag, the application and two keys; the returned entity
        /// is mapped with ToContract.
        /// </summary>
        public ApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2)
        {
            var setting = DSMUtilities.Proxy.Current.Factory.CreateProxy<IApplicationSettingProcess>().Call(x => x.GetApplicationSetting(isTechnicianSpecific, application, key1, key2));
            return setting.ToContract();
        }

        /// <summary>
        /// Maps the contract with ToEntity and lets the process add or update it.
        /// </summary>
        public void SaveApplicationSetting(ApplicationSetting setting)
        {
            DSMUtilities.Proxy.Current.Factory.CreateProxy<IApplicationSettingProcess>().Call(x => x.AddUpdateApplicationSetting(setting.ToEntity()));
        }

        public List<ConfigurationWeighing> GetModelWeighingConfigurations(string modelName, string manufacturer)
        {
            return Model.GetModelWeighingConfigurations(modelName, manufacturer);
        }

        public List<ModelTypeTranslation> GetModelTypeTranslations(string twoLetterLanguageCode)
        {
            return ModelTypeTranslation.GetModelTypeTranslations(twoLetterLanguageCode);
        }

        /// <summary>
        /// Looks up a specification by device id, certificate and source and maps it to the
        /// contract.
        /// </summary>
        public Specification GetSpecification(long deviceId, string certificate, string source)
        {
            return DSMUtilities.Proxy.Current.Factory
                .CreateProxy<ISpecificationProcess>()
                .Call(x => x.GetSpecification(new Identifier<IDevice>(deviceId), certificate, source))
                .ToContract();
        }

        /// <summary>
        /// The projection to extended contracts is built inside Call, and no ToList is applied
        /// here.
        /// </summary>
        public IEnumerable<SpecificationExtended> GetAllSpecificationsForCertificateForCustomer(string certificate, string customerLocationCode)
        {
            return DSMUtilities.Proxy.Current.Factory
                .CreateProxy<ISpecificationProcess>()
                .Call(x => x.GetAllSpecificationsForCertificateForCustomer(certificate, customerLocationCode).Select(y => y.ToExtendedContract()));
        }

        public void SaveSpecification(Specification specification)
        {
            DSMUtilities.Proxy.Current.Factory.CreateProxy<ISpecificationProcess>().Call(x => x.AddUpdateSpecification(specification.ToEntity()));
        }

        /// <summary>
        /// Both device-by-id methods make the same process call. The last constructor flag is false
        /// here and true in GetDeviceByIdWithCustomerSugestedChanges, which is their only
        /// difference.
        /// </summary>
        public Device GetDeviceById(long deviceId)
        {
            return new Device(DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>()
                .Call(x => x.GetDevice(new Identifier<IDevice>(deviceId))), true, false);
        }

        public Device GetDeviceByIdWithCustomerSugestedChanges(long deviceId)
        {
            return new Device(DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>()
                .Call(x => x.GetDevice(new Identifier<IDevice>(deviceId))), true, true);
        }

        /// <summary>
        /// Maps every capability entity with ToContract into a list.
        /// </summary>
        public List<BestMeasurementCapability> GetAllBestMeasurementCapabilitys()
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IBestMeasurementCapabilityProcess>()
                .Call(x => x.GetAllBestMeasurementCapabilitys())
                .Select(x => x.ToContract()).ToList();
        }

        public void SaveServiceDocumentQueue(string certificateId, string fullName, bool complete, bool cancelled, string documentTypeCode,
            ServiceTools serviceTool, long deviceId)
        {
            // Passes an empty alternate id and an empty service provider number, rather than the
            // null default of the longer overload.
            SaveServiceDocumentQueueWithAlternateId(certificateId, fullName, complete, cancelled, documentTypeCode, serviceTool, deviceId, string.Empty, string.Empty);
        }

        public void DeleteServiceDocumentQueue(string certificateId)
        {
            var serviceDocumentQueueProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
            var serviceDocumentTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();
            var deviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            var serviceToolProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceToolProcess>();

            // Looks the queue up by document id and deletes it only when found, so an unknown id
            // does nothing. Only the queue process proxy is used.
            var queue = serviceDocumentQueueProcess.Call(x => x.GetServiceDocumentQueueByDocumentId(certificateId));

            if (queue != null)
            {
                serviceDocumentQueueProcess.Call(x => x.DeleteServiceDocumentQueue(queue.EntityId));
            }
        }

        public void SaveServiceDocumentQueueWithAlternateId(string certificateId, string fullName, bool complete, bool cancelled,
            string documentTypeCode, ServiceTools serviceTool, long deviceId, string alternateId, string serviceProviderNumber = null)
        {
            var serviceDocumentQueueProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
            var serviceDocumentTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();
            var deviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            var serviceToolProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceToolProcess>();
            // Updates the entry keyed on certificateId, or creates it: an existing queue entry is
            // reused, otherwise a new one is initialized.
            var queue = serviceDocumentQueueProcess.Call(x => x.GetServiceDocumentQueueByDocumentId(certificateId)) ?? serviceDocumentQueueProcess.Call(x => x.InitializeServiceDocumentQueue());

            queue.DocumentId = certificateId;
            queue.FilePath = fullName;
            // The status is Processed when either flag is true. complete false with cancelled true
            // gives Processed with IsCanceled true; both false gives Processing.
            queue.Status = complete | cancelled ? ServiceDocumentStatus.Processed : ServiceDocumentStatus.Processing;
            queue.IsCanceled = cancelled;
            queue.ServiceDocumentType = serviceDocumentTypeProcess.Call(x => x.GetServiceDocumentTypeBySystemName(documentTypeCode));
            queue.ServiceTool = serviceToolProcess.Call(x => x.GetServiceToolByName(serviceTool.GetDescription()));
            queue.PrimaryDevice = deviceProxy.Call(x => x.GetDevice(new Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice>(deviceId)));
            // Customer name, location number, serial number and model name are copied from the
            // primary device. That device must resolve with a Customer and a Model, or these
            // assignments throw.
            queue.CustomerName = queue.PrimaryDevice.Customer.Name;
            queue.CustomerLocationNumber = queue.PrimaryDevice.Customer.CustomerLocationNumber;
            queue.DeviceSerialNumber = (queue.PrimaryDevice).SerialNumber;
            queue.ModelName = queue.PrimaryDevice.Model.Name;
            queue.AlternateId = alternateId;
            queue.ServiceProviderNumber = serviceProviderNumber;

            serviceDocumentQueueProcess.Call(x => x.SaveServiceDocumentQueue(queue));
        }

        public void SaveServiceDocumentQueueWithDevicesAndAlternateId(string certificateId, string fullName, bool complete, bool cancelled, 
            string documentTypeCode, ServiceTools serviceTool, long deviceId, long[] secondaryDevices, string alternateId, string serviceProviderNumber = null)
        {
            var serviceDocumentQueueProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
            var serviceDocumentTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();
            var deviceProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            var serviceToolProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceToolProcess>();
            // Performs the same create-or-update as SaveServiceDocumentQueueWithAlternateId, plus
            // secondary devices.
            var queue = serviceDocumentQueueProcess.Call(x => x.GetServiceDocumentQueueByDocumentId(certificateId)) ?? serviceDocumentQueueProcess.Call(x => x.InitializeServiceDocumentQueue());

            queue.DocumentId = certificateId;
            queue.FilePath = fullName;
            queue.Status = complete | cancelled ? ServiceDocumentStatus.Processed : ServiceDocumentStatus.Processing;
            queue.IsCanceled = cancelled;
            queue.ServiceDocumentType = serviceDocumentTypeProcess.Call(x => x.GetServiceDocumentTypeBySystemName(documentTypeCode));
            queue.ServiceTool = serviceToolProcess.Call(x => x.GetServiceToolByName(serviceTool.GetDescription()));
            queue.PrimaryDevice = deviceProxy.Call(x => x.GetDevice(new Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice>(deviceId)));
            // Each secondary id is fetched with its own call, and a null array is treated as
            // empty.
            var devices = (secondaryDevices ?? new long[0]).Select(d => deviceProxy.Call(x => x.GetDevice(new Identifier<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice>(d)))).ToList();
            // Both branches produce a list, so SecondaryDevices is never null after this line.
            queue.SecondaryDevices = devices.Any() ? devices : new List<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice>();
            queue.CustomerName = queue.PrimaryDevice.Customer.Name;
            queue.CustomerLocationNumber = queue.PrimaryDevice.Customer.CustomerLocationNumber;
            queue.DeviceSerialNumber = (queue.PrimaryDevice).SerialNumber;
            queue.ModelName = queue.PrimaryDevice.Model.Name;
            queue.AlternateId = alternateId;
            queue.ServiceProviderNumber = serviceProviderNumber;

            serviceDocumentQueueProcess.Call(x => x.SaveServiceDocumentQueue(queue));
        }

        public ServiceDocumentQueue GetServiceDocumentQueue(long queueId)
        {
            var serviceDocumentQueueProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>();
            // Reads the queue through a typed identifier and maps it to the contract.
            return serviceDocumentQueueProcess.Call(x => x.GetServiceDocumentQueue(new Identifier<IServiceDocumentQueue>(queueId))).ToContract();
        }

        public void SaveServiceDocumentData(string serviceDocumentType, string key, string value)
        {
            var serviceDocumentDataProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentDataProcess>();
            var serviceDocumentTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentTypeProcess>();

            // Always starts from a freshly initialized data entity rather than loading an existing
            // key. AddUpdateServiceDocumentData decides what happens to an existing key.
            var data = serviceDocumentDataProcess.Call(x => x.InitializeServiceDocumentData());
            data.ServiceDocumentType = serviceDocumentTypeProcess.Call(x => x.GetServiceDocumentTypeBySystemName(serviceDocumentType));

            // An unknown document type throws here, before anything is saved.
            if (data.ServiceDocumentType == null)
            {
                throw new Exception($"Service Document Type {serviceDocumentType} not found");
            }

            data.Key = key;
            data.Value = value;

            serviceDocumentDataProcess.Call(x => x.AddUpdateServiceDocumentData(data));
        }

        public ServiceDocumentData GetServiceDocumentData(string serviceDocumentType, string key)
        {
            var serviceDocumentDataProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentDataProcess>();

            // Looks the entry up by document type and key and maps it to the contract.
            return serviceDocumentDataProcess.Call(x => x.GetServiceDocumentDataByKey(serviceDocumentType, key)).ToContract();
        }

        public void DeleteServiceDocumentData(string serviceDocumentType, string key)
        {
            var serviceDocumentDataProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentDataProcess>();

            serviceDocumentDataProcess.Call(x => x.DeleteServiceDocumentDataByKey(serviceDocumentType, key));
        }

        public void AddUpateCertificateSpecData(CertificateSpecData certSpecData)
        {
            // Maps the contract with ToEntity and adds or updates it.
            DSMUtilities.Proxy.Current.Factory.CreateProxy<ICertificateSpecDataProcess>().Call(x => x.AddUpdateCertificateSpecData(certSpecData.ToEntity()));
        }

        public void DeleteCertificateSpecData(string serviceDocumentType)
        {
            var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICertificateSpecDataProcess>();
            // Loads the spec data for the document type, then deletes that loaded entity through
            // the same proxy.
            var toDelete = proxy.Call(x => x.GetCertificateSpecData(serviceDocumentType));

            proxy.Call(y => y.DeleteCertificateSpecData(toDelete));
        }

        public CertificateSpecData GetCertificateSpecData(string serviceDocumentType)
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<ICertificateSpecDataProcess>()
                .Call(y => y.GetCertificateSpecData(serviceDocumentType)).ToContract();
        }

        public List<ServiceEvent> GetServiceEvents(string customerId, string serialNumber)
        {
            // Returns only the events the server has approved.
            return ServiceEvent.GetServerApprovedEvents(customerId, serialNumber);
        }

        public List<ServiceEvent> GetAllServiceEvents(string customerId, string serialNumber)
        {
            // Approved events come first, followed by unapproved ones; the list from
            // GetServiceEvents is extended in place.
            var serverApproved = GetServiceEvents(customerId, serialNumber);

            serverApproved.AddRange(ServiceEvent.GetServerUnApprovedEvents(customerId, serialNumber));

            return serverApproved;
        }

        public List<CertificationCase> GetAllCertificationCases(bool loadEquipment)
        {
            // loadEquipment is passed through to the process, and each entity is wrapped in a
            // CertificationCase model.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<ICertificationCaseProcess>().Call(x => x.GetAllCertificationCases(loadEquipment)).Select(x => new CertificationCase(x)).ToList();
        }

        public void SaveReportElements(IEnumerable<DSMApplication.Service.V1.Models.ReportElementModel> reportElements)
        {
            // Converts each report element with ToClientContract and saves them all in a single
            // process call.
            DSMUtilities.Proxy.Current.Factory.CreateProxy<IReportingProcess>().Call(x => x.SaveReportElements(reportElements.Select(y => y.ToClientContract())));
        }

        public IEnumerable<ValueListModel> GetAllLengthUnitsOfMeasure()
        {
            // Each unit entity becomes a ValueListModel via ToModel, returned as the sequence
            // built inside Call.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<ILengthUnitOfMeasureProcess>()
                .Call(x => x.GetAllUnitsOfMeasure().Select(y => y.ToModel()));
        }

        public IEnumerable<ValueListModel> GetAllSpeedUnitsOfMeasure()
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<ISpeedUnitOfMeasureProcess>()
                .Call(x => x.GetAllSpeedUnitsOfMeasure().Select(y => y.ToModel()));
        }

        public IEnumerable<Models.TypeLocalizationContract> GetDimensionerTypeTranslations(string threeLetterCode)
        {
            // Requests translations for the given three-letter code together with the default
            // language's two-letter code. Each result is copied field by field into the service
            // contract.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IDimensionerTypeLocalizationProcess>()
                .Call(y => y.GetTranslations(threeLetterCode, TranslationFactory.Instance.TranslationSupport.DefaultLanguage.TwoLetterCode).Select(x => new DSMApplication.Service.V1.Models.TypeLocalizationContract()
                {
                    ThreeLetterLanguageCode = x.ThreeLetterLanguageCode,
                    Translation = x.Translation,
                    TwoLetterLanguageCode = x.TwoLetterLanguageCode,
                    TypeId = x.TypeId,
                    TypeName = x.TypeName
                }));
        }

        public void DownloadFile(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ProductFile productFile, VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProductFile localProduct)
        {
            // GetCurrentFilePath first resolves and validates the local target path, throwing for
            // a location outside the app data folder. The server-relative FilePath is then
            // recorded on the local entity, and the download starts without being awaited. The
            // method returns before the transfer ends. The completion handler is attached before
            // the start, so it receives the completion event.
            var actualFilePath = GetCurrentFilePath(productFile.FileDownload);
            localProduct.FilePath = productFile.FileDownload.FilePath;

            var webClient = new WebClient();
            webClient.DownloadFileCompleted += (s, e) => Client_DownloadFileCompleted(s, e, localProduct);
            webClient.DownloadFileTaskAsync(productFile.FileDownload.FullServicePath, actualFilePath);
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e, VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProductFile productFile)
        {
            // Runs when the asynchronous download finishes, and only an error-free result marks
            // the entity downloaded and saves it. A failed download leaves IsDownloaded false, so
            // a later GetFilesFromServer call with downloading enabled starts it again.
            if (e.Error == null)
            {
                productFile.IsDownloaded = true;
                ProductFileProcess.Call(z => z.SaveProductFile(productFile));
            }
        }

        private string GetCurrentFilePath(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload file)
        {
            try
            {
                // The target path is app data\ServiceTool\FilePath\FileName, and both the folder
                // and the full file path must resolve inside the app data folder. A FilePath of
                // ..\..\x is rejected with UnauthorizedAccessException before any directory is
                // created. So is a rooted one such as C:\other, which makes Path.Combine discard
                // the earlier parts.
                var actualFilePath = "";
                actualFilePath = Path.Combine(StaticUtilities.LocalUserAppDataPath, file.ServiceTool, file.FilePath);
                var fileLocation = Path.Combine(actualFilePath, file.FileName);
                if (!IsInsideFolder(StaticUtilities.LocalUserAppDataPath, actualFilePath) || !IsInsideFolder(StaticUtilities.LocalUserAppDataPath, fileLocation))
                {
                    throw new UnauthorizedAccessException("The download location is outside of the application data folder: " + fileLocation);
                }
                if (!Directory.Exists(actualFilePath))
                {
                    Directory.CreateDirectory(actualFilePath);
                }
                actualFilePath = fileLocation;
                return actualFilePath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IEnumerable<ProductFile> DownloadProductFilesBySerialNumber(string serialNumber)
        {
            // GetFilesFromServer merges the server listing with the local records for the serial
            // number and starts downloads for files not yet downloaded.
            var serviceProducts = ProductService.GetProductFiles(serialNumber);
            var localProducts = ProductFileProcess.Call(y => y.GetProductFiles(serialNumber));
            return GetFilesFromServer(serviceProducts, localProducts, true);
        }

        public IEnumerable<ProductFile> DownloadProductFilesBySerialNumberAndContent(string serialNumber, string content)
        {
            var serviceProducts = ProductService.GetProductFilesByContent(serialNumber, content);
            var localProducts = ProductFileProcess.Call(y => y.GetProductFilesByContent(serialNumber, content));
            return GetFilesFromServer(serviceProducts, localProducts, true);
        }

        public IEnumerable<ProductFile> GetProductFilesBySerialNumber(string serialNumber)
        {

            // Reads the local store only: no server call and no download.
            var file = ProductFileProcess.Call(y => y.GetProductFiles(serialNumber)).Select(ProductFile.ToServiceContract);

            return file.ToList();
        }

        public IEnumerable<ProductFile> GetProductFilesBySerialNumberAndContent(string serialNumber, string content)
        {

            var file = ProductFileProcess.Call(y => y.GetProductFilesByContent(serialNumber, content)).Select(ProductFile.ToServiceContract);

            return file.ToList();
        }

        public IEnumerable<ProductFile> GetServerProductFilesBySerialNumber(string serialNumber)
        {
            // Pairs the server listing with an empty local list and downloads turned off. Every
            // server entry therefore takes the new-file branch of GetFilesFromServer and is saved
            // locally with IsDownloaded false, without being compared against existing local
            // records.
            var serviceProducts = ProductService.GetProductFiles(serialNumber);
            return GetFilesFromServer(serviceProducts, new List<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProductFile>(), false);
        }

        public IEnumerable<ProductFile> GetServerProductFilesBySerialNumberAndContent(string serialNumber, string content)
        {
            var serviceProducts = ProductService.GetProductFilesByContent(serialNumber, content);
            return GetFilesFromServer(serviceProducts, new List<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProductFile>(), false);
        }

        public IList<CalibrationAndMeasurementCapabilityContract> GetCmcsForCustomerLocationNumber(string customerLocationNumber, string defaultServiceProvider)
        {
            // Uses the proxy holder's Get accessor directly instead of Factory.CreateProxy with
            // Call.
            return DSMUtilities.Proxy.Current.Get<ICalibrationAndMeasurementCapabilitiesProcess>().GetCmcsForCustomerLocationNumber(customerLocationNumber, defaultServiceProvider);
        }

        private List<ProductFile> GetFilesFromServer(IList<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ProductFile> serviceProducts, IList<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProductFile> localProductFiles, bool downloadFile)
        {
            // Merges server product files into the local store, where a local match is a record
            // with the same FileName and SerialNumber. New files are saved with IsDownloaded false
            // and downloaded when downloadFile is true. Known files get the server's metadata
            // copied over and are downloaded only if not yet marked downloaded. Each result
            // carries the full server URL (empty when the server entry has no FileDownload) and
            // the local FilePath as RelativeServerPath.
            var fileList = new List<ProductFile>();

            foreach (var serviceProduct in serviceProducts)
            {
                VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IProductFile localProduct = null;
                if (localProductFiles.FirstOrDefault(g => g.FileName == serviceProduct.FileName && g.SerialNumber == serviceProduct.SerialNumber) == null)
                {
                    var dbProductFile = ProductFile.ToBusinessEntity(serviceProduct);
                    dbProductFile.IsDownloaded = false;
                    dbProductFile.FilePath = serviceProduct.FilePath;
                    // The entity returned by SaveProductFile, not dbProductFile, is what the
                    // download and the result use.
                    localProduct = ProductFileProcess.Call(z => z.SaveProductFile(dbProductFile));
                    if (downloadFile)
                    {
                        DownloadFile(serviceProduct, localProduct);
                    }
                }
                else
                {
                    localProduct = localProductFiles.First(g => g.FileName == serviceProduct.FileName && g.SerialNumber == serviceProduct.SerialNumber);
                    localProduct.KeyValue = serviceProduct.KeyValue;
                    localProduct.Date = serviceProduct.Date;
                    localProduct.Generator = serviceProduct.Generator;
                    localProduct.KeyType = serviceProduct.KeyType;
                    localProduct.Content = serviceProduct.Content;
                    localProduct.Validation = serviceProduct.Validation;
                    localProduct.Version = serviceProduct.Version;
                    localProduct.Model = serviceProduct.Model;

                    ProductFileProcess.Call(z => z.SaveProductFile(localProduct));
                    // Both operands are plain bools, so the non-short-circuit & behaves like &&
                    // here.
                    if (!localProduct.IsDownloaded & downloadFile)
                    {
                        DownloadFile(serviceProduct, localProduct);
                    }
                }

                var apiProduct = ProductFile.ToServiceContract(localProduct);
                apiProduct.ServerPath = serviceProduct.FileDownload != null ? serviceProduct.FileDownload.FullServicePath : string.Empty;
                apiProduct.RelativeServerPath = localProduct.FilePath;
                fileList.Add(apiProduct);
            }

            return fileList;
        }

        public DSMUtilities.Models.AssignmentContactData ParseAssignmentContactData(string serializedData)
        {
            // Parsing and formatting of assignment contact data are both delegated to
            // StaticUtilities.
            return StaticUtilities.ParseAssignmentContactData(serializedData);
        }

        public string AssignmentContactDataToString(DSMUtilities.Models.AssignmentContactData value)
        {
            return StaticUtilities.AssignmentContactDataToString(value);
        }

        public bool IsDcsrReportEnabledForUser()
        {
            // Logs the flag at Info level before returning it.
            Logger.Info(string.Format("Is DCSR report enabled: {0}", StaticUtilities.IsDcsrEnabled));
            return StaticUtilities.IsDcsrEnabled;
        }

        #endregion

        #region Private methods

        private static bool IsStmConfigured(string technicianId)
        {
            // Scans the users file like IsSTMConfigured, but a file without a Users root gives
            // false instead of throwing. The login methods rely on this result to answer 1.1.
            bool isConfigured = false;

            var dmsUser = StaticUtilities.GetLocalUserAppDataDsmUsersFilePath;
            var doc = new XmlDocument();
            if (File.Exists(dmsUser))
            {
                TextReader reader = new StreamReader(dmsUser);
                doc.InnerXml = Encryption.Decrypt(reader.ReadToEnd());
                reader.Close();
                XmlElement users = doc["Users"];
                if (users != null)
                {
                    foreach (XmlNode node in users)
                    {
                        if (node.Attributes["technicianID"].Value.ToLower() == technicianId.ToLower())
                        {
                            isConfigured = true;
                            break;
                        }
                    }
                }
            }

            return isConfigured;
        }

        private static bool DetermineAuthenticationSuccess(string serverResult)
        {
            // Success is any reply that int.TryParse accepts: "42" and "-3" succeed, while "",
            // null, "Denied" and "2147483648" (above int.MaxValue) fail. The parsed number itself
            // is discarded.
            bool returnValue = false;
            int err;
            if (int.TryParse(serverResult, out err))
            {
                returnValue = true;
            }

            return returnValue;
        }

        private bool MatchUserToServiceTool(string technicianId, ServiceTools serviceTool)
        {
            // Sends the session value stored by the calling login method. The ConcurrentDictionary
            // indexer throws KeyNotFoundException for a tool with no entry, so this must run after
            // SessionHash was set for that tool; the ?? only covers a stored null.
            var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
            return authService.MatchUserToServiceTool(technicianId, serviceTool.GetDescription(), SessionHash[serviceTool] ?? string.Empty);
        }

        private bool DownloadDrmDataIfAvailable(string technicianId)
        {
            // Downloads when there is no local DRM file for the technician, or when the server
            // reports new DRM data. Because of the ||, CheckForDrmData is not called when the file
            // is missing. Returns whether a download happened.
            bool userDrmWritten = false;
            string drmFile = Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, technicianId.ToUpper() + ".xml");
            IUserService userService = _serviceLifeManager.InitializeServiceClient<IUserService>();
            if (!File.Exists(drmFile) || userService.CheckForDrmData(technicianId))
            {
                DownloadDrmDocument(technicianId, userService);
                userDrmWritten = true;
            }

            return userDrmWritten;
        }

        private static void DownloadDrmDocument(string technicianId, IUserService service)
        {
            // The service's text is written as received, with no Encrypt call, while
            // GetRightsManagementDataDoc decrypts what it reads back from this same path.
            string xml = service.GetDsmRightsManagement(technicianId);
            DSMUtilities.Utilities.WriteToFile(Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, technicianId.ToUpper() + ".xml"), xml);

            // a user is either an SAP user or a Metrologist but not both. Only metrologists need to update service territory information from the authentication because 
            // basic territory information is set as the user logs in.
            if (!DSMUtilities.Utilities.GetUserInformation().IsSapEnabled)
            {
                UpdateServiceTerritoryData(technicianId);
            }
        }

        private static void UpdateServiceTerritoryData(string technicianId)
        {
            // pull list of service tools
            var serviceTools = DSMUtilities.Utilities.GetServiceToolsFromUserDrm(technicianId);

            // This static method cannot reach the instance Logger, so a logger is resolved from
            // the service locator. Each tool is handled in its own try, so a failure for one tool
            // is logged and the rest are still processed.
            var logger = ServiceLocator.Current.GetInstance<ILogger>();
            foreach (var serviceTool in serviceTools)
            {
                try
                {
                    // Each DRM tool name is converted to the utility enum by name or description.
                    // Every provider returned adds a territory row with its provider id and
                    // territory.
                    var providers = DSMUtilities.Utilities.GetServiceProvidersForUser(technicianId, serviceTool.GetValueFromNameOrDescription<DSMUtilities.ServiceTools>());
                    if (providers != null)
                    {
                        foreach (var provider in providers)
                        {
                            Customer.AddToTerritoryTable(new Customer.ServiceTerritoryData { ServiceProviderId = provider.ServiceProviderId, ServiceTerritory = provider.ServiceTerritory });
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("Error updating service territory data for technician " + technicianId + " and service tool " + serviceTool, ex);
                }
            }
        }

        /// <summary>
        /// Updates the last authentication time stamp in the DSM users file
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        public void UpdateLastAuthentication(string technicianId, ServiceTools serviceTool)
        {
            // Finds the technician's User (case-insensitive id) and sets LastAuthenticationDate on
            // each ServiceTools entry whose Name equals the tool description. With no matching
            // entry, a new ServiceTool is added with Name, LastAuthenticationDate and an element
            // named after the enum plus AcceptedEULAVersion, such as DSMAcceptedEULAVersion. Only
            // DSM gets the default EULA version; other tools get an empty element. A missing file
            // or Users root returns without writing, otherwise the file is rewritten through the
            // stage even when nothing matched.
            var userfile = StaticUtilities.GetLocalUserAppDataDsmUsersFilePath;
            var currentfile = new XmlDocument();
            if (!File.Exists(userfile))
            {
                return;
            }
            TextReader reader = new StreamReader(userfile);
            currentfile.InnerXml = Encryption.Decrypt(reader.ReadToEnd());
            reader.Close();
            XmlElement rootElement = currentfile["Users"];

            if (rootElement == null)
            {
                return;
            }

            foreach (XmlNode node in rootElement)
            {
                if (node?.Attributes != null && node.Attributes["technicianID"].Value.ToLower() == technicianId.ToLower())
                {
                    bool serviceToolExists = false;
                    foreach (XmlNode serviceToolNode in node["ServiceTools"].ChildNodes)
                    {
                        if (serviceToolNode["Name"].InnerText.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            var lastAuthenticationDate = serviceToolNode["LastAuthenticationDate"];
                            // Written with ToOADate().ToString() in the current culture, as
                            // 45000.5 or 45000,5; the separator swap in GetLastTimeAuthenticated
                            // reads both forms back.
                            lastAuthenticationDate.InnerText = DateTime.Now.ToOADate().ToString();

                            serviceToolExists = true;
                        }
                    }

                    if (!serviceToolExists)
                    {
                        var serviceToolNode = currentfile.CreateElement("ServiceTool");
                        var serviceToolName = currentfile.CreateElement("Name");
                        var lastAuthenticationDate = currentfile.CreateElement("LastAuthenticationDate");
                        var eulaInputVersion = currentfile.CreateElement(serviceTool.ToString() + "AcceptedEULAVersion");

                        serviceToolName.InnerText = serviceTool.GetDescription();
                        lastAuthenticationDate.InnerText = DateTime.Now.ToOADate().ToString();

                        if (serviceTool == ServiceTools.DSM)
                        {
                            eulaInputVersion.InnerText = DSMUtilities.Utilities.GetDefaultEulaVersion();
                        }

                        serviceToolNode.AppendChild(serviceToolName);
                        serviceToolNode.AppendChild(lastAuthenticationDate);
                        serviceToolNode.AppendChild(eulaInputVersion);
                        node["ServiceTools"].AppendChild(serviceToolNode);
                        // Stops scanning further users once the new entry is added.
                        break;
                    }
                }
            }

            var text = Encryption.Encrypt(currentfile.InnerXml);
            var stageLocation = StaticUtilities.GetLocalUserAppDataStageDsmUsersFilePath;
            DSMUtilities.Utilities.WriteToFile(stageLocation, text);
            DSMUtilities.Utilities.UpdateConfigFileFromStage(stageLocation, userfile, x => DSMUtilities.Utilities.IsDsmUsersFileCorrect(x));
        }

        public void UpdateLastSyncDate(string technicianId, ServiceTools serviceTool)
        {
            // Looks the technician up the same way as UpdateLastAuthentication, but an unknown
            // tool entry is left alone. Only existing ServiceTool entries with a matching Name get
            // a LastSyncDate, created when absent and overwritten otherwise.
            var userfile = StaticUtilities.GetLocalUserAppDataDsmUsersFilePath;
            var currentfile = new XmlDocument();
            if (!File.Exists(userfile))
            {
                return;
            }
            TextReader reader = new StreamReader(userfile);
            currentfile.InnerXml = Encryption.Decrypt(reader.ReadToEnd());
            reader.Close();
            XmlElement rootElement = currentfile["Users"];

            if (rootElement == null)
            {
                return;
            }

            foreach (XmlNode node in rootElement)
            {
                if (node?.Attributes != null && node.Attributes["technicianID"].Value.ToLower() == technicianId.ToLower())
                {
                    foreach (XmlNode serviceToolNode in node["ServiceTools"].ChildNodes)
                    {
                        if (serviceToolNode["Name"].InnerText.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (serviceToolNode["LastSyncDate"] != null)
                            {
                                var lastSyncDate = serviceToolNode["LastSyncDate"];
                                lastSyncDate.InnerText = DateTime.Now.ToOADate().ToString();
                            }
                            else
                            {
                                var lastSyncDateParentNode = currentfile.CreateElement("LastSyncDate");
                                var lastSyncDateNode = lastSyncDateParentNode;
                                lastSyncDateNode.InnerText = DateTime.Now.ToOADate().ToString();
                                serviceToolNode.AppendChild(lastSyncDateParentNode);
                            }
                        }
                    }
                }
            }

            var text = Encryption.Encrypt(currentfile.InnerXml);
            var stageLocation = StaticUtilities.GetLocalUserAppDataStageDsmUsersFilePath;
            DSMUtilities.Utilities.WriteToFile(stageLocation, text);
            DSMUtilities.Utilities.UpdateConfigFileFromStage(stageLocation, userfile, x => DSMUtilities.Utilities.IsDsmUsersFileCorrect(x));
        }

        /// <summary>
        /// Updates the software version number.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        private void UpdateSoftwareVersionNumber(string technicianId, ServiceTools serviceTool)
        {
            // The file-transfer config's version is the one pushed. An empty value there means
            // nothing happens, and an equal DRM value skips the update. Transfer "2.1" with DRM
            // "2.0" rewrites the DRM attribute to "2.1" and reports "2.1" to the server.
            var fileTransferVersion = DSMUtilities.Utilities.GetFileTransferAttribute(serviceTool.ToUtility(), "SoftwareVersionNumber");
            var drmVersion = DSMUtilities.Utilities.GetApplicationAttributeFromDrm(technicianId, serviceTool.ToUtility(), "SoftwareVersionNumber");

            if (fileTransferVersion != "" && drmVersion != fileTransferVersion)
            {   // If the versions don't match, update the DRM and alert the server
                DSMUtilities.Utilities.UpdateUserDrmAttribute(technicianId, serviceTool.ToUtility(), "SoftwareVersionNumber", fileTransferVersion);
                IUserService userService = _serviceLifeManager.InitializeServiceClient<IUserService>();
                userService.UpdateUserSoftwareInfo(technicianId, serviceTool.GetDescription(), fileTransferVersion);
            }
        }

        /// <summary>
        /// Caches the password.
        /// </summary>
        /// <param name="password">The password.</param>
        private static void CachePassword(string password)
        {
            // StreamWriter overwrites cache.dat, so only the latest password is kept, as one
            // encrypted line that IsCachedPasswordCorrect reads back with ReadLine.
            var text = Encryption.Encrypt(password);
            TextWriter writer = new StreamWriter(Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, "cache.dat"));
            writer.WriteLine(text);
            writer.Close();
        }

        /// <summary>
        /// Will remove any nodes that don't apply to this service tool
        /// If it is the root node, then it will do nothing but still return an empty xml.
        /// If the service tool is not there, it will just return a null.
        /// </summary>
        /// <param name="fullDrmData">The full DRM data.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>XmlDocument.</returns>
        private static XmlDocument ParseServiceTool(XmlDocument fullDrmData, ServiceTools serviceTool)
        {
            // Edits fullDrmData in place and returns that same instance, or null when no
            // ApplicationSettings child is named for the tool. Nodes to drop are collected first
            // and removed afterwards, because removing them inside the indexed loop would shift
            // ChildNodes and skip entries. Expects DRM/ApplicationSettings to exist and every
            // child to have a Name attribute.
            var returnValue = fullDrmData;
            var appSettings = fullDrmData["DRM"]["ApplicationSettings"];
            var nodesToRemove = new List<XmlNode>();
            var foundit = false;
            for (var i = 0; i < appSettings.ChildNodes.Count; i++)
            {
                var node = appSettings.ChildNodes[i];
                if (!node.Attributes["Name"].Value.Equals(serviceTool.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
                {
                    nodesToRemove.Add(node);
                }
                else
                {
                    foundit = true;
                }
            }

            foreach (var node in nodesToRemove)
            {
                appSettings.RemoveChild(node);
            }

            if (!foundit)
            {
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether [is DSM user] [the specified technician identifier].
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <returns><c>true</c> if [is DSM user] [the specified technician identifier]; otherwise, <c>false</c>.</returns>
        private bool IsDsmUser(string technicianId)
        {
            // Asks the server whether the technician matches any service tool; directory setup
            // calls this before touching the local users file.
            var authService = _serviceLifeManager.InitializeServiceClient<IAuthenticationService>();
            return authService.MatchUserToAnyServiceTool(technicianId);
        }

        /// <summary>
        /// Adds to DSM users.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        private static void AddToDsmUsers(string technicianId)
        {
            // Appends a User with the given technicianID and an empty ServiceTools element. There
            // is no duplicate check, so both setup methods call this only after IsSTMConfigured
            // returned false. When no users file exists, a new document with an XML declaration
            // and a Users root is built.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement usersElement;
            string filePath = StaticUtilities.GetLocalUserAppDataDsmUsersFilePath;
            string stagePath = StaticUtilities.GetLocalUserAppDataStageDsmUsersFilePath;

            if (File.Exists(filePath))
            {
                using (var sr = new StreamReader(filePath))
                {
                    xmlDoc.InnerXml = Encryption.Decrypt(sr.ReadToEnd());
                }

                usersElement = xmlDoc["Users"];
            }
            else
            {
                xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.InsertBefore(xmldecl, xmlDoc.DocumentElement);
                usersElement = xmlDoc.CreateElement("Users");
            }

            // Write the entered data into the file.
            XmlElement userElement = xmlDoc.CreateElement("User");
            XmlAttribute technicianIdAttr = xmlDoc.CreateAttribute("technicianID");
            technicianIdAttr.Value = technicianId;
            userElement.Attributes.Append(technicianIdAttr);
            XmlElement serviceToolsElement = xmlDoc.CreateElement("ServiceTools");
            userElement.AppendChild(serviceToolsElement);
            usersElement.AppendChild(userElement);
            xmlDoc.AppendChild(usersElement);

            // Creates the folders of both the live file and the stage file before writing, since
            // on first setup either may be missing.
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }

            if (!Directory.Exists(Path.GetDirectoryName(stagePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(stagePath));
            }

            var text = Encryption.Encrypt(xmlDoc.InnerXml);

            DSMUtilities.Utilities.WriteToFile(stagePath, text);
            DSMUtilities.Utilities.UpdateConfigFileFromStage(stagePath, filePath, x => DSMUtilities.Utilities.IsDsmUsersFileCorrect(x));
        }

        /// <summary>
        /// Gets the name of the file from the full path
        /// Example: @"C:\temp\myfile.txt" should result in a return value of just "myfile.txt"
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <returns>System.String.</returns>
        private static string GetFileName(string fullPath)
        {
            // Splits on backslash only, and only when the last one sits past index 1.
            // C:\temp\myfile.txt gives myfile.txt, while \a.txt or a path using forward slashes is
            // returned whole.
            if (fullPath.LastIndexOf("\\") > 1)
            {
                return fullPath.Substring(fullPath.LastIndexOf("\\") + 1);
            }

            return fullPath;
        }

        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // Both paths are made absolute and stripped of trailing separators. The path counts as
            // inside when it equals the root or starts with the root plus a separator, ignoring
            // case. The separator keeps C:\data2 from counting as inside C:\data. An empty base
            // folder means the current directory.
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return fullPath.Equals(root, StringComparison.OrdinalIgnoreCase)
                || fullPath.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        private static string CleanDirectoryName(string subdirectory)
        {
            // Directory names passed through the service can arrive with a trailing quote, which is stripped here.
            if (!string.IsNullOrEmpty(subdirectory) && subdirectory[subdirectory.Length - 1] == '"')
            {
                // Removes only one trailing quote, so Reports" becomes Reports, and leading quotes
                // are kept.
                subdirectory = subdirectory.Substring(0, subdirectory.Length - 1);
            }

            return subdirectory;
        }

        /// <summary>
        /// Transforms the specified service server service task.
        /// </summary>
        /// <param name="serverServiceTask">The service server service task.</param>
        /// <returns>ServiceTask[].</returns>
        internal static ServiceTask[] Transform(ServiceTask[] serverServiceTask)
        {
            // A null input gives an empty array. Otherwise each task is copied, in order, into a
            // new ServiceTask with its Result, TaskName, TimeSpan and TimeStamp.
            if (serverServiceTask == null)
            {
                return new ServiceTask[0];
            }
            var list = new ServiceTask[serverServiceTask.Length];
            for (int i = 0; i < serverServiceTask.Length; i++)
            {
                list[i] = new ServiceTask
                {
                    Result = serverServiceTask[i].Result,
                    TaskName = serverServiceTask[i].TaskName,
                    TimeSpan = serverServiceTask[i].TimeSpan,
                    TimeStamp = serverServiceTask[i].TimeStamp
                };
            }

            return list;
        }

        /// <summary>
        /// Cleanses for filename.
        /// </summary>
        /// <param name="namePart">The name part.</param>
        /// <returns>System.String.</returns>
        private static string CleanseForFilename(string namePart)
        {
            // Replaces each character from Path.GetInvalidFileNameChars with '_'; on Windows
            // "SN/1:2" becomes "SN_1_2".
            var newName = namePart;
            return Path.GetInvalidFileNameChars().Aggregate(newName, (current, c) => current.Replace(c, '_'));
        }

        /// <summary>
        /// Sets the ready.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        private static void SetReady(ServiceTools serviceTool)
        {
            // Marks the tool ready on the local process by its description text;
            // SetServiceToolReadiness chooses between this and SetNotReadyMessage.
            DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceToolProcess>().Call(x => x.SetServiceToolReady(serviceTool.GetDescription()));
        }

        /// <summary>
        /// Sets the not ready message.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="message">The message.</param>
        private static void SetNotReadyMessage(ServiceTools serviceTool, string message)
        {
            // Records the not-ready message against the tool's description text through the same
            // process proxy.
            DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceToolProcess>().Call(x => x.SetServiceToolNotReadyMessage(serviceTool.GetDescription(), message));
        }

        #endregion

        /// <summary>
        /// Static, so every ArmService instance in the process shares it. It holds one entry per
        /// service tool with the last server reply from a login or setup call: a number on success,
        /// the error text on failure, and "" after a failed attempt. MatchUserToServiceTool reads
        /// it back.
        /// </summary>
        private static readonly ConcurrentDictionary<ServiceTools, string> SessionHash = new ConcurrentDictionary<ServiceTools, string>();

        public string GetDownloadedFile(string fileName)
        {
            // Picks the newer of two local records for the file name: the file-distribution entry
            // and the download record. If only one exists, its path is returned, and if neither
            // does, the result is null. When both exist, the distribution path wins only when its
            // ModifiedOnDate is strictly later than the download Date, so equal times choose
            // StoragePath.
            var latestFile = DSMUtilities.Proxy.Current.Factory.CreateProxy<IFD_FileProcess>().Call(x =>
                x.GetAllFileDistributionFiles().FirstOrDefault(y => y.FileName == fileName));
            var transferredFile = DSMUtilities.Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>().Call(y => y.GetFileDownloadData(fileName));

            if (transferredFile == null)
            {
                return latestFile?.FileLocalPath;
            }

            if (latestFile == null)
            {
                return transferredFile.StoragePath;
            }

            var isLatestFile = latestFile.ModifiedOnDate > transferredFile.Date;

            return isLatestFile ? latestFile.FileLocalPath : transferredFile.StoragePath;
        }

        public ServiceDocumentQueue GetServiceDocumentQueueByDocumentNumber(string documentNumber)
        {
            // The document number is used as the queue's document id for the lookup.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>()
                .Call(x => x.GetServiceDocumentQueueByDocumentId(documentNumber)).ToContract();
        }

        public IEnumerable<SpecificationExtended> GetDocGeneratorSpecifications(string documentType, long deviceId = 0)
        {
            var specs = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISpecificationProcess>().Call(x => x.GetAllDocGeneratorSpecifications(deviceId, documentType))
                .Select(y => y.ToExtendedContract());

            // The specifications are materialized once, so the edits made in the loop stay on the
            // objects that are returned. Enumerating the Select again would build fresh contracts
            // without them.
            var list = specs as IList<SpecificationExtended> ?? specs.ToList();
            foreach (var specification in list)
            {
                // For each specification, the newest service event by TimeStamp for its
                // certificate and device is fetched with one remote call per specification. It
                // fills ReportType without the "Report Performed: " prefix ("Report Performed:
                // Calibration" gives "Calibration"), DatePerformed and ReportId.
                var serviceEvent = DSMUtilities
                    .Proxy.Current.Factory.CreateProxy<IServiceEventProcess>().Call(z => z.GetServiceEventsForDocumentType(specification.Certificate, specification.Device.Id))
                    ?.OrderByDescending(y => y.TimeStamp).FirstOrDefault();
                if (serviceEvent != null)
                {
                    specification.ReportType = serviceEvent.EventType.Name.Replace("Report Performed: ", "");
                    specification.DatePerformed = serviceEvent.TimeStamp;
                    specification.ReportId = serviceEvent.File;
                }
            }
            return list;
        }

        public IEnumerable<Device> GetDevicesByIds(List<long> deviceIds)
        {
            // Devices are fetched in one call, but the wrapping Select is deferred, so new Device
            // objects are built each time the result is enumerated.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>()
                .Call(x => x.GetDevicesByIds(deviceIds)).Select(x => new Device(x, true, false));
        }

        public List<ServiceDocumentQueue> GetServiceDocumentsByType(string documenType, string customerLocationNumber = null, string deviceSerialNumber = null, DateTime? certDate = null)
        {
            // The optional filters default to null and are passed through unchanged; the results
            // are mapped and materialized.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IServiceDocumentQueueProcess>()
                .Call(x => x.GetServiceDocumentsByType(documenType, customerLocationNumber, deviceSerialNumber, certDate)).Select(x => x.ToContract()).ToList();
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Disposes the service life manager created in the constructor.
            _serviceLifeManager.Dispose();
        }
    }
}
