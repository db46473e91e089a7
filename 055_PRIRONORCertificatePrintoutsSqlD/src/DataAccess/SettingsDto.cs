namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    /// <summary>
    /// Data Transfer Object for a "Settings" record.
    /// </summary>
    public class SettingsDto
    {
        /// <summary>
        /// Gets or sets the setting identifier.
        /// </summary>
        /// <value>
        /// The setting identifier.
        /// </value>
        public int SettingId { get; set; }

        /// <summary>
        /// Gets or sets the service tool identifier.
        /// </summary>
        /// <value>
        /// The service tool identifier.
        /// </value>
        public int ServiceToolId { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is service provider.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is service provider; otherwise, <c>false</c>.
        /// </value>
        public bool IsServiceProvider { get; set; }

        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        /// <value>
        /// The name of the control.
        /// </value>
        public string ControlName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        /// <value>
        /// The view.
        /// </value>
        public string View { get; set; }
    }
}
