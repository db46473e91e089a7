namespace BELDAVIK.WPF.Core.FormValidation
{
    /// <summary>
    /// The patterns the validators match text fields against before they are sent to SAP.
    /// </summary>
    public static class RegexValidationExpression
    {
        /// <summary>
        /// Customer and location attributes: any text without a pipe, double quote, tab or line
        /// break (the characters the device details form rejects as special).
        /// </summary>
        public const string SAPAttributeRegexExpression = "^[^|\"\t\r\n]*\\z";

        /// <summary>
        /// Serial numbers: as the attributes, and without any white space.
        /// </summary>
        public const string DeviceSerialNumberRegexExpression = "^[^|\"\\s]*\\z";

        /// <summary>
        /// A dotted IPv4 address, each part 0 to 255.
        /// </summary>
        public const string IPv4ValidationRegex = @"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$";
    }
}
