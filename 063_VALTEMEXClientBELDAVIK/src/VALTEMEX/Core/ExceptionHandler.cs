/*
 * One configured rule for a named exception type. It states whether the exception is consumed, an
 * optional type to translate it into, and whether it is logged.
 */
using System.Configuration;

namespace VALTEMEX.Core
{
    /// <summary>
    /// ExceptionHandler defines a configurable exception handling setup for a specific exception
    /// </summary>
    public class ExceptionHandler : ConfigurationElement, IExceptionHandlerConfiguration
    {
        /// <summary>
        /// ExceptionType also serves as the element key in ExceptionHandlerCollection, so
        /// configured entries are told apart by this value.
        /// </summary>
        [ConfigurationProperty("ExceptionType", IsRequired = true)]
        public string ExceptionType
        {
            get { return (string)this["ExceptionType"]; }
            set { this["ExceptionType"] = value; }
        }

        [ConfigurationProperty("Consume", IsRequired = true)]
        public bool Consume
        {
            get { return (bool)this["Consume"]; }
            set { this["Consume"] = value; }
        }

        [ConfigurationProperty("TranslationExceptionType", IsRequired = false)]
        public string TranslationExceptionType
        {
            get { return (string)this["TranslationExceptionType"]; }
            set { this["TranslationExceptionType"] = value; }
        }

        /// <summary>
        /// When the Log attribute is omitted, logging defaults to on; Consume has no default and
        /// must always be given.
        /// </summary>
        [ConfigurationProperty("Log", IsRequired = false, DefaultValue = true)]
        public bool Log
        {
            get { return (bool)this["Log"]; }
            set { this["Log"] = value; }
        }
    }
}
