/*
 * Holds the state and commands of the sign-in dialog, and a FluentValidation validator for that
 * input. The constructor looks up any stored user information, which decides the service call made
 * later. AuthenticateCommand runs AuthenticateUser on a worker thread between SetBusy and SetIdle
 * on the parent view model. AuthenticateUser chooses between authentication and first-time setup
 * calls from _user, IsDistributor and IndirectUser. On success it refreshes the parent's
 * SAP-dependent state. The IndirectUser flag also switches which validation rules apply.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Input;
using DSMApplication.Service.Utilities;
using DSMApplication.Service.V1;
using DSMApplication.Service.V1.Models;
using DSMUtilities;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using BELDAVIK.WPF.Core;
using DSMUtilities.Localization;
using FluentValidation;
using ServiceTools = DSMUtilities.ServiceTools;

namespace DSMApplication.ViewModel
{
    /// <summary>
    /// Both the commands and AuthenticateUser report results back through _parentVm, which is
    /// required and is used without a null check.
    /// </summary>
    public class AuthenticationViewModel : DSMBaseViewModel
    {
        private readonly DSMApplication.Service.ICurrentArmService _client;
        private readonly MainWindowViewModel _parentVm;
        private readonly DSMUtilities.UserInformation _user;
        private bool _indirectUser;
        private string _password;
        private string _password2;
        private string _userName = "";

        /// <summary>
        /// userName must not be null because its Length is read; an empty name skips the lookup,
        /// leaving _user null so AuthenticateUser takes the setup path.
        /// </summary>
        public AuthenticationViewModel(string userName, bool allowedToCancel, MainWindowViewModel parentVM)
        {
            ReAuthenticate = allowedToCancel;
            _parentVm = parentVM;
            // The raw name is stored first and then replaced by the stored TechnicianId when a
            // user record is found.
            UserName = userName; //Temporarily set the userName, then query for acceptable format
            Password = "";
            Password2 = "";
            if (userName.Length > 0)
            {
                _user = Utilities.GetUserInformation(userName);
                if (_user != null)
                { UserName = _user.TechnicianId; }
            }

            // ReAuthenticate is get-only and fixed here, so one notification after construction is
            // enough for bindings.
            this.RaisePropertyChanged(() => ReAuthenticate);
            _client = ServiceAccess.GetCurrentArmService();
        }

        public string ADName { get; set; }

        public ICommand AuthenticateCommand
        {
            get
            {
                // A new command object is returned on each read of the property.
                return new DelegateCommand(async () =>
                {                    
                    _parentVm.SetBusy();
                    // Task.Run keeps the blocking service calls off the UI thread, and the await
                    // resumes so that SetAuthenticated and SetIdle run after the result is known.
                    bool result = await Task.Run(() =>
                    {
                        return AuthenticateUser();
                    });
                    _parentVm.SetAuthenticated(result);
                    _parentVm.SetIdle();
                }
                );
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Reports the dialog as authenticated without calling the service, so the
                    // parent proceeds as if sign-in had succeeded.
                    _parentVm.SetAuthenticated(true);
                }
                );
            }
        }

        public bool IndirectUser
        {
            get
            {
                return _indirectUser;
            }

            // Changing IndirectUser switches several validation rules, so it also raises
            // notifications for the properties those rules cover, and they are re-checked.
            set
            {
                _indirectUser = value;
                this.RaisePropertyChanged(() => IndirectUser);
                this.RaisePropertyChanged(() => Password);
                this.RaisePropertyChanged(() => Password2);
                this.RaisePropertyChanged(() => SetupKey);
                this.RaisePropertyChanged(() => ADName);
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }

            // Both password properties are notified because the Password2 match rule depends on
            // Password as well.
            set
            {
                _password = value;
                this.RaisePropertyChanged(() => Password);
                this.RaisePropertyChanged(() => Password2);
            }
        }

        public string Password2
        {
            get
            {
                return _password2;
            }

            set
            {
                _password2 = value;
                this.RaisePropertyChanged(() => Password);
                this.RaisePropertyChanged(() => Password2);
            }
        }

        public bool ReAuthenticate { get; }

        public string SetupKey { get; set; }

        public ICommand SetUpKeyCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    _parentVm.SetBusy();
                    // Runs on a thread-pool thread. SetIdle is reached on every branch, including
                    // after a failed reset. A failed reset is only logged and shows no message.
                    System.Threading.ThreadPool.QueueUserWorkItem(obj =>
                    {
                        if (string.IsNullOrEmpty(UserName))
                        {
                            // ReSharper disable once SpecifyACultureInStringConversionExplicitly
                            WPFMessageManager.Instance.DisplayMessage(_parentVm, TranslationFactory.Instance.TranslationSupport.GetText("AUTH_MESSAGE_USERIDNEEDED"), "");
                        }
                        else
                        {
                            try
                            {
                                ServiceAccess.GetCurrentArmService().ResetPassword(UserName);
                                // ReSharper disable once SpecifyACultureInStringConversionExplicitly
                                WPFMessageManager.Instance.DisplayMessage(_parentVm, TranslationFactory.Instance.TranslationSupport.GetText("AUTH_MESSAGE_EMAILSENT"), "");
                            }
                            catch (Exception exception)
                            {
                                Logger.Error($"Password reset for user '{UserName}' failed.", exception);
                            }
                        }
                        _parentVm.SetIdle();
                    }
                    );
                }
                );
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }

            // Upper-casing uses the current culture, so "jdoe" becomes "JDOE". Null is stored
            // unchanged. No change notification is raised.
            set
            {
                if (value != null)
                    value = value.ToUpper();

                 _userName = value;
            }
        }

        /// <summary>
        /// Returns result.Value from the service response. If any step throws, the exception is
        /// logged and the value of the initial BoolMessageResponse is returned.
        /// </summary>
        private bool AuthenticateUser()
        {
            BoolMessageResponse result = new BoolMessageResponse();
            try
            {
                // The container flag is true only for a direct user who is not a known
                // distributor.
                IocContainer.InitializeContainer(!IndirectUser && !(_user?.IsDistributor ?? false));
                IocContainer.StartUpServices();

                if (_user != null)
                {
                    if (_user.IsDistributor)
                    {
                         // Known distributor: IndirectUser selects first-time setup with the setup
                         // key; otherwise the stored TechnicianId is authenticated as a non-MT
                         // user.
                         result = IndirectUser
                             ? _client.SetupNonSynerexUser(UserName, Password, SetupKey)
                             : _client.AuthenticateNonMtUser(_user.TechnicianId, Password, ServiceTools.DSM.ToContract());
                    }
                    else
                    {
                        result = _client.AuthenticateAdUser(_user.TechnicianId, _user.ActiveDirectoryName, Password, ServiceTools.DSM.ToContract());
                    }
                }
                else
                {
                    // Unknown user: setup is done either with the setup key or with the domain
                    // name typed into ADName.
                    result = IndirectUser ? _client.SetupNonSynerexUser(UserName, Password, SetupKey) : _client.SetupSynerexUser(UserName, ADName, Password);
                }

                if (result.Value)
                {
                    WPFMessageManager.Instance.DisplayMessage(_parentVm, TranslationFactory.Instance.TranslationSupport.GetText("AUTH_MESSAGE_SUCCESS"), "");
                    _client.WriteActivityLog(ServiceTools.DSM.ToContract(), "Successful authentication with DSM ver: " + Utilities.GetAssemblyVersion(ServiceTools.DSM, Logger), "Authentication", false);
                    var ui = _client.GetUserInformation();
                    // SAP sync is enabled only on an exact "SAP Enabled" match; a null user
                    // information result gives false.
                    _parentVm.SetSyncController(ui?.SapUserType == "SAP Enabled");
                    // The past-due uses count is 5 for indirect or re-authenticating users and 3
                    // otherwise.
                    Utilities.SetPastDueUses(UserName, IndirectUser || ReAuthenticate ? 5 : 3);
                    _parentVm.UpdateSapDependentUiItems();
                    _parentVm.UpdateUserSettingsServiceTools();
                }
                else
                {
                    string serverErrorMessage = result.Message;
                    // The localized failure text is joined with a translation of the server's
                    // error code.
                    WPFMessageManager.Instance.DisplayMessage(_parentVm, TranslationFactory.Instance.TranslationSupport.GetText("AUTH_MESSAGE_FAIL") + TranslateServerErrorMessage(serverErrorMessage), "");
                    _client.WriteActivityLog(ServiceTools.DSM.ToContract(), "Authentication Failure with DSM ver: " + Utilities.GetAssemblyVersion(ServiceTools.DSM, Logger) + ": " + serverErrorMessage
                        , "Authentication", false);
                }
            }
            catch (Exception exception)
            {
                // Activity logging is itself a service call and may fail, so it is wrapped to keep
                // the local log entry below from being skipped.
                try
                {
                    _client.WriteActivityLog(ServiceTools.DSM.ToContract(), "Error setting up user: " + exception.Message + " ::: " + exception.StackTrace, "Authentication", true);
                }
                catch (Exception logException)
                {
                    Logger.Error("Writing the activity log failed.", logException);
                }
                // Records the Windows identity next to the entered names to help diagnose domain
                // sign-in failures.
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                Logger.Error($"Logging attempt for user '{UserName}', wiht domain account '{ADName}' ('{_user?.ActiveDirectoryName}') authentication failure." + $"{Environment.NewLine}User logged to Windows as: '{Environment.UserName}', current identity '{identity.Name}' authenticated '{identity.IsAuthenticated}', authentication type: '{identity.AuthenticationType}'", exception);
            }

            return result.Value;
        }

        private static string TranslateServerErrorMessage(string serverErrorMessage)
        {
            // Only the text before the first colon is used: "E12:bad password" gives the key
            // AUTH_MESSAGE_E12. Without a colon, the whole message becomes the code. A null
            // message throws.
            var errorCode = serverErrorMessage.Split(':')[0];

            return TranslationFactory.Instance.TranslationSupport.GetText("AUTH_MESSAGE_" + errorCode);
        }
    }

    /// <summary>
    /// Rules are evaluated against the view model's current values, so they follow IndirectUser and
    /// ReAuthenticate.
    /// </summary>
    public class AuthenticationViewModelValidation : AbstractValidator<AuthenticationViewModel>
    {
        public AuthenticationViewModelValidation()
        {
            RuleFor(x => x.UserName).NotEmpty().NotNull();
            // A domain name is required only for a direct first-time setup, meaning neither
            // indirect nor re-authenticating.
            RuleFor(x => x.ADName).NotEmpty().NotNull().When(x => !x.IndirectUser && !x.ReAuthenticate);
            RuleFor(x => x.SetupKey).NotEmpty().NotNull().When(x => x.IndirectUser);
            RuleFor(x => x.Password).NotNull().NotEmpty();
            // Indirect users need a password of 5 to 24 characters inclusive: "abcd" fails,
            // "abcde" passes.
            RuleFor(x => x.Password).NotNull().NotEmpty().Must(y => y.Length > 4 && y.Length <= 24).When(x => x.IndirectUser).WithMessage(DSMUtilities.Localization.TranslationSupport.GetText("MSGBOX_PASSWORD_STRENGTH_FAILED"));
            // Password must not be null here, since Equals is called on it.
            RuleFor(x => x.Password2).Must((x, y) => x.Password.Equals(y)).When(x => x.IndirectUser).WithMessage(DSMUtilities.Localization.TranslationSupport.GetText("AUTH_MESSAGE_PASSWORDMISMATCH"));
        }
    }
}
