using System.Configuration;

namespace DocGenerator.Core.Service.Processess
{
    /// <summary>
    /// Reads the addresses of the services DSM hosts from the appSettings of the application's configuration
    /// file (keys "ArmServiceUri" and "UtilitiesServiceUri").
    /// </summary>
    internal class ApplicationConfigurationProcess : IApplicationConfigurationProcess
    {
        public string ArmServiceUri
        {
            get { return ConfigurationManager.AppSettings["ArmServiceUri"]; }
        }

        public string UtilitiesServiceUri
        {
            get { return ConfigurationManager.AppSettings["UtilitiesServiceUri"]; }
        }
    }
}
