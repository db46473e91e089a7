using PRIRONOR.CertificatePrintouts.Common.Facade;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    /// <summary>
    /// Interface for a provider component to read technician's settings stored within an SQL database and externally.
    /// </summary>
    public interface ITechnicianSettingsProvider
    {
        /// <summary>
        /// Gets the settings by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <returns></returns>
        SettingsDto GetByUserIdAndServiceTool(string userId, ServiceTool serviceTool, string viewName, string settingName);
    }
}
