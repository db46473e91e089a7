namespace BELDAVIK.WPF.Core.FormValidation
{
    /// <summary>
    /// The patterns the validators match text fields against before they are sent to SAP.
    /// </summary>
    public static class RegexValidationExpression
    {
        /// <summary>
        /// Customer and location attributes: letters, digits, spaces and common punctuation;
        /// characters such as &lt; &gt; { } [ ] | \ ^ ~ ` " * ? ! $ % = are rejected.
        /// </summary>
        public const string SAPAttributeRegexExpression = @"^[\p{L}\p{N}\s.,;:'&()/#+@_-]*$";

        /// <summary>
        /// Serial numbers: letters, digits, dashes, dots, slashes and underscores, no spaces.
        /// </summary>
        public const string DeviceSerialNumberRegexExpression = @"^[\p{L}\p{N}./_-]*$";

        /// <summary>
        /// A dotted IPv4 address, each part 0 to 255.
        /// </summary>
        public const string IPv4ValidationRegex = @"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$";
    }
}
