/*
 * Configuration section holding the exception-handler rules that AppConfigExceptionHandlerReader
 * loads under the name ExceptionConfiguration.
 */
using System.Configuration;

namespace VALTEMEX.Core
{
    /// <summary>
    /// ExceptionConfigurationSection contains a ExceptionHandlerCollection
    /// </summary>
    public class ExceptionConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("Exceptions", IsRequired = true, IsDefaultCollection = true)]
        public ExceptionHandlerCollection Data
        {
            get { return (ExceptionHandlerCollection)this["Exceptions"]; }
            set { this["Exceptions"] = value; }
        }
    }
}
