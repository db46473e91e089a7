/*
 * Loads exception-handling rules from the application configuration file into a list once, when
 * the reader is constructed; the list is never re-read afterwards.
 */
using System.Collections.Generic;
using System.Configuration;

namespace VALTEMEX.Core
{
    /// <summary>
    /// AppConfigExceptionHandlerReader reads exception handlers defined in the app config
    /// </summary>
    class AppConfigExceptionHandlerReader : IExceptionHandlerReader
    {
        public IList<IExceptionHandlerConfiguration> ExceptionHandlerCollection { get; private set; }

        public AppConfigExceptionHandlerReader()
        {
            this.ExceptionHandlerCollection = new List<IExceptionHandlerConfiguration>();
            // The as-cast gives null when the ExceptionConfiguration section is absent or is of
            // another type, so in either case the collection stays empty instead of the
            // constructor throwing.
            ExceptionConfigurationSection handlerData = ConfigurationManager.GetSection("ExceptionConfiguration") as ExceptionConfigurationSection;

            if (handlerData == null)
                return;

            foreach (ExceptionHandler exceptionHandler in handlerData.Data)
            {
                this.ExceptionHandlerCollection.Add(exceptionHandler);
            }
        }

    }
}
