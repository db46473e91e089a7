/*
 * Wraps one ServiceToolPath in bindable properties for a settings view. The constructor copies
 * each field of the model into this view model. After that, setters change only the copies here
 * and raise change notifications. The model returned by GetServiceToolPath is not written back to.
 * CanUpdate depends on Setup and Updates, so both of those setters also notify CanUpdate.
 */
using BELDAVIK.WPF.Core;
using DSMUtilities.ServiceTool;
using DSMUtilities;
using VALTEMEX.Core;



namespace DSMApplication.ViewModel
{
    public class ServiceToolPathsViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// This is the model passed in, which may be null. It is kept only so GetServiceToolPath
        /// can return it.
        /// </summary>
        private readonly ServiceToolPath _serviceToolPath;

        private ServiceTools _serviceToolsName;
        private string _launchPath;
        private string _installationURL;
        private bool _enabled;
        private bool _setup;
        private string _softwareVersion;
        private string _iconURL;
        private bool _settingsMode;
        private bool _updates;

        public ServiceToolPathsViewModel(ServiceToolPath serviceToolPath)
        {
            _serviceToolPath = serviceToolPath;
            // With a null model, every property keeps its default value.
            if (serviceToolPath != null)
            {
                // Assigns the field directly. Going through Name would need a string that has to
                // be parsed back.
                _serviceToolsName = serviceToolPath.Name;
                LaunchPath = serviceToolPath.LaunchPath;
                InstallationURL = serviceToolPath.InstallationURL;
                Enabled = serviceToolPath.Enabled;
                Setup = serviceToolPath.Setup;
                SoftwareVersion = serviceToolPath.SoftwareVersion;
                IconURL = serviceToolPath.IconURL;
                SettingsMode = serviceToolPath.SettingsMode;
                Updates = serviceToolPath.Updates;
            }
        }

        public ServiceTools ServiceToolsName
        {
            get { return _serviceToolsName; }
            // Writes only the field and raises no notification. A view bound to Name is not told
            // about the change.
            set { _serviceToolsName = value; }
        }

        public string Name
        {
            get { return _serviceToolsName.GetDescription(); }
            // Accepts either the enum member name or its description, converts it back to
            // ServiceTools, and notifies only Name.
            set { _serviceToolsName = value.GetValueFromNameOrDescription<ServiceTools>(); RaisePropertyChanged(() => Name); }
        }

        public string LaunchPath
        {
            get { return _launchPath; }
            set { _launchPath = value; RaisePropertyChanged(() => LaunchPath); }
        }

        public string InstallationURL
        {
            get { return _installationURL; }
            set { _installationURL = value; RaisePropertyChanged(() => InstallationURL); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; RaisePropertyChanged(() => Enabled); }
        }

        public bool Setup
        {
            get { return _setup; }
            // Also notifies CanUpdate, because that value is computed from Setup.
            set { _setup = value; RaisePropertyChanged(() => Setup); RaisePropertyChanged(() => CanUpdate); }
        }

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set { _softwareVersion = value; RaisePropertyChanged(() => SoftwareVersion); }
        }

        public string IconURL
        {
            get { return _iconURL; }
            set { _iconURL = value; RaisePropertyChanged(() => IconURL); }
        }

        public bool SettingsMode
        {
            get { return _settingsMode; }
            set { _settingsMode = value; RaisePropertyChanged(() => SettingsMode); }
        }

        public bool Updates
        {
            get { return _updates; }
            // Suppose Setup is true and Updates is false, so CanUpdate is false. Setting Updates
            // to true then raises CanUpdate, which now reads true.
            set { _updates = value; RaisePropertyChanged(() => Updates); RaisePropertyChanged(() => CanUpdate); }
        }

        /// <summary>
        /// Has no backing field. It is recomputed on each read, and it changes only through the
        /// Setup and Updates setters.
        /// </summary>
        public bool CanUpdate
        {
            get { return Setup && Updates;}
        }

        public ServiceToolPath GetServiceToolPath()
        {
            return _serviceToolPath;   
        }
    }
}
