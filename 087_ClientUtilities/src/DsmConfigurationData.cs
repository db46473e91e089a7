using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace ClientUtilities
{
    /// <summary>
    /// The DSM client's settings, read from the application's appSettings (or the settings given) under the
    /// property's own name. A missing setting takes the default given here.
    /// </summary>
    public class DsmConfigurationData
    {
        private readonly NameValueCollection _settings;
        private TimeSpan? _serviceBindingTimeout;

        public DsmConfigurationData()
            : this(ConfigurationManager.AppSettings)
        {
        }

        public DsmConfigurationData(NameValueCollection settings)
        {
            _settings = settings ?? new NameValueCollection();
        }

        private string Setting(string name, string defaultValue = null)
        {
            var value = _settings[name];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private int IntSetting(string name, int defaultValue)
        {
            int value;
            return int.TryParse(Setting(name), out value) ? value : defaultValue;
        }

        private bool BoolSetting(string name)
        {
            bool value;
            return bool.TryParse(Setting(name), out value) && value;
        }

        /// <summary>The technician signed in to this machine.</summary>
        public string UserName => Setting("UserName", Environment.UserName);

        public bool IsFtBuild => BoolSetting("IsFtBuild");

        /// <summary>DSM, or DSMFT for the FT build: the name of the program and of its data folder.</summary>
        public string ApplicationName => Setting("ApplicationName", IsFtBuild ? "DSMFT" : "DSM");

        /// <summary>The folder the program is installed in (the entry program's folder unless set).</summary>
        public string DsmInstallDirectory => Setting("DsmInstallDirectory",
            Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location));

        public string DsmConnectionString => ConfigurationManager.ConnectionStrings["DSM"]?.ConnectionString ?? Setting("DsmConnectionString");

        public string OrmAssembly => Setting("OrmAssembly");

        public string OrmNamespace => Setting("OrmNamespace");

        public string AuthenticationUser => Setting("AuthenticationUser");

        public string AuthenticationPassword => Setting("AuthenticationPassword");

        public string DocumentRepositoryServiceUrl => Setting("DocumentRepositoryServiceUrl");

        public string DocumentRepositoryUsername => Setting("DocumentRepositoryUsername");

        public string DocumentRepositoryPassword => Setting("DocumentRepositoryPassword");

        public string GatewayServiceAddress => Setting("GatewayServiceAddress");

        public string DmzGatewayServiceAddress => Setting("DmzGatewayServiceAddress");

        public string FileUploadSite => Setting("FileUploadSite");

        public string FileShareSite => Setting("FileShareSite");

        public string LocalDsmServiceUri => Setting("LocalDsmServiceUri");

        public string LocalLarsServiceUri => Setting("LocalLarsServiceUri");

        /// <summary>When set, the server is reached over plain http for indirect technicians too.</summary>
        public bool UseBindingOverride => BoolSetting("UseBindingOverride");

        public int BatchUploadSize => IntSetting("BatchUploadSize", 100);

        public int BatchDownloadSize => IntSetting("BatchDownloadSize", 100);

        public int MyWorkBacklogDays => IntSetting("MyWorkBacklogDays", 30);

        public int ServiceAssignmentBacklogDays => IntSetting("ServiceAssignmentBacklogDays", 30);

        public int TouchscreenMode => IntSetting("TouchscreenMode", 0);

        /// <summary>The send timeout of the service binding, as the program last set it (one minute until then).</summary>
        public TimeSpan ServiceBindingTimeout => _serviceBindingTimeout ?? TimeSpan.FromMinutes(1);

        public void SetServiceBindingTimeout(TimeSpan timeout)
        {
            _serviceBindingTimeout = timeout;
        }

        /// <summary>
        /// The DSM server's web-service base address: DirectServerAddress for direct technicians, else
        /// ServerAddress; plain http for direct technicians (or with UseBindingOverride), https otherwise.
        /// </summary>
        public string GetDsmServerWebServiceBaseAddress(bool isDirectTechnician)
        {
            var address = isDirectTechnician ? Setting("DirectServerAddress", Setting("ServerAddress")) : Setting("ServerAddress");
            if (string.IsNullOrEmpty(address)) return string.Empty;
            var uriBuilder = new UriBuilder(address)
            {
                Scheme = isDirectTechnician || UseBindingOverride ? Uri.UriSchemeHttp : Uri.UriSchemeHttps,
                Port = -1
            };
            return uriBuilder.Uri.ToString();
        }

        /// <summary>The url with the scheme that the binding setting asks for (http with UseBindingOverride).</summary>
        public string GetUrlForSchemeSetting(string url)
        {
            if (string.IsNullOrEmpty(url)) return url;
            var uriBuilder = new UriBuilder(url)
            {
                Scheme = UseBindingOverride ? Uri.UriSchemeHttp : Uri.UriSchemeHttps,
                Port = -1
            };
            return uriBuilder.Uri.ToString();
        }
    }
}
