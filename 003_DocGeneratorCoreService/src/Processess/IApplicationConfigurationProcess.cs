namespace DocGenerator.Core.Service.Processess {
    
    /// <summary>
    /// Exposes methods for accessing application configuration
    /// </summary>
    public interface IApplicationConfigurationProcess {

        /// <summary>
        /// Url to the windows service expossing ARM endpoints
        /// </summary>
        string ArmServiceUri { get; }

        /// <summary>
        /// Url to the windows service exposing Utilities endpoints
        /// </summary>
        string UtilitiesServiceUri { get; }
    }
}
