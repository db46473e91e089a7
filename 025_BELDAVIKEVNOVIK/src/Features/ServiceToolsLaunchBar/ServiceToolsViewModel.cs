/*
 * Presents one service-tool entry for a launch bar. The constructor copies the fields of a
 * ServiceToolPath into bindable properties, and each setter raises change notifications only when
 * the value really changes. Name is a text view of the ServiceTools enum value, and CanUpdate is
 * derived from Setup and Updates. Setters change only this view model's own fields, and
 * GetServiceToolPath hands back the wrapped path object with its original values.
 */
using System;
using BELDAVIK.EVNOVIK.Core.MVVM;
using DSMUtilities;
using DSMUtilities.ServiceTool;
using VALTEMEX.Core;

namespace BELDAVIK.EVNOVIK.Features.ServiceToolsLaunchBar
{
    public class ServiceToolsViewModel : ViewModel
    {
        /// <summary>
        /// Kept for GetServiceToolPath and may be null.
        /// </summary>
        private readonly ServiceToolPath _serviceToolPath;

        #region Backing fields
        private ServiceTools _serviceToolsName;
        private string _launchPath;
        private string _installationUrl;
        private bool _enabled;
        private bool _setup;
        private string _softwareVersion;
        private string _iconUrl;
        private bool _settingsMode;
        private bool _updates;

        #endregion
        public ServiceToolsViewModel(ServiceToolPath serviceToolPath)
        {
            _serviceToolPath = serviceToolPath;
            // A null path leaves every property at its default: the enum's default value, null
            // strings and false flags.
            if (serviceToolPath != null)
            {
                ServiceToolsName = serviceToolPath.Name;
                LaunchPath = serviceToolPath.LaunchPath;
                InstallationUrl = serviceToolPath.InstallationURL;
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
            get
            {
                return _serviceToolsName;
            }
            set
            {
                // Name is derived from this value, so it is notified as well.
                if (Equals(_serviceToolsName, value))
                    return;
                _serviceToolsName = value;
                RaisePropertyChanged("Name");
                RaisePropertyChanged("ServiceToolsName");
            }
        }

        public string Name
        {
            // Returns the description text of the enum value through the GetDescription extension.
            get { return ServiceToolsName.GetDescription(); }
            set
            {
                if (string.Equals(Name, value, StringComparison.Ordinal)) return;
                // Text is mapped back to the enum by name or description; the ServiceToolsName
                // setter already raises Name when the value changes, so this raise repeats it.
                ServiceToolsName = value.GetValueFromNameOrDescription<ServiceTools>();
                RaisePropertyChanged("Name");
            }
        }

        public string LaunchPath
        {
            get { return _launchPath; }
            set
            {
                // Ordinal comparison, as in the other string setters here: strings differing only
                // in letter case count as different.
                if (string.Equals(_launchPath, value, StringComparison.Ordinal)) return;
                _launchPath = value;
                RaisePropertyChanged("LaunchPath");
            }
        }

        public string InstallationUrl
        {
            get { return _installationUrl; }
            set
            {
                if (string.Equals(_installationUrl, value, StringComparison.Ordinal)) return;
                _installationUrl = value;
                RaisePropertyChanged("InstallationUrl");
            }
        }
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (Equals(_enabled, value)) return;
                _enabled = value;
                RaisePropertyChanged("Enabled");
            }
        }
        public bool Setup
        {
            get { return _setup; }
            set
            {
                if (Equals(_setup, value)) return;
                _setup = value;
                // CanUpdate reads Setup, so its notification is raised together with Setup's.
                RaisePropertyChanged("CanUpdate");
                RaisePropertyChanged("Setup");
            }
        }

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set
            {
                if (string.Equals(_softwareVersion, value, StringComparison.Ordinal)) return;
                _softwareVersion = value;
                RaisePropertyChanged("SoftwareVersion");
            }
        }

        public string IconURL
        {
            get { return _iconUrl; }
            set
            {
                if (string.Equals(_iconUrl, value, StringComparison.Ordinal)) return;
                _iconUrl = value;
                RaisePropertyChanged("IconURL");
            }
        }
        public bool SettingsMode
        {
            get { return _settingsMode; }
            set
            {
                if (Equals(_settingsMode, value)) return;
                _settingsMode = value;
                RaisePropertyChanged("SettingsMode");
            }
        }
        public bool Updates
        {
            get { return _updates; }
            set
            {
                if (Equals(_updates, value)) return;
                _updates = value;
                // Raised here as well because CanUpdate also reads Updates.
                RaisePropertyChanged("CanUpdate");
                RaisePropertyChanged("Updates");
            }
        }
        public bool CanUpdate
        {
            // True only when the tool is set up and updates are flagged; for example, Setup true
            // with Updates false gives false.
            get { return Setup && Updates; }
        }

        /// <summary>
        /// Returns the object given to the constructor, possibly null, unaffected by later property
        /// edits.
        /// </summary>
        public ServiceToolPath GetServiceToolPath()
        {
            return _serviceToolPath;
        }

    }
}
