using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Dapper;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    /// <summary>
    /// Reads Technician settings from an SQL database.
    /// </summary>
    public class SqlTechnicianSettingsProvider : ITechnicianSettingsProvider
    {
        private readonly string _connectionString;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlTechnicianSettingsProvider"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string for the database.</param>
        /// <exception cref="ArgumentNullException">connectionString</exception>
        public SqlTechnicianSettingsProvider(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException(nameof(connectionString));

            _connectionString = connectionString;
        }

        /// <summary>
        /// A user may have several rows for the same tool, view and control; only the first one
        /// returned is used.
        /// </summary>
        private const string GetSettingQuery = @"SELECT S.[SettingID],
                S.[ServiceToolID],
                S.[UserName],
                S.[IsServiceProvider],
                S.[ControlName],
                S.[Value],
                S.[View]
            FROM DBO.SETTINGS S INNER JOIN DBO.SERVICETOOL ST ON S.[SERVICETOOLID] = ST.[SERVICETOOLID] 
            WHERE S.[USERNAME] = @userId
                AND ST.[SERVICETOOLNAME] = @serviceTool
                AND [VIEW] = @viewName
                AND [CONTROLNAME] = @settingName";

        /// <summary>
        /// Gets the settings by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="settingName">Name of the setting.</param>
        /// <returns></returns>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public SettingsDto GetByUserIdAndServiceTool(string userId, ServiceTool serviceTool, string viewName, string settingName)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                // The tool is matched by its Description text, so the database stores names such
                // as "MiraCal Plus" instead of the enum number.
                return connection.Query<SettingsDto>(GetSettingQuery, new { userId, serviceTool = serviceTool.GetEnumDescription(), viewName, settingName }).FirstOrDefault();
            }
        }
    }
}
