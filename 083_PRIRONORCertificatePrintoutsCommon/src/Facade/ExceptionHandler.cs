using System;
using Castle.Core.Logging;

namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    /// <summary>
    /// Logs an error of a package's generation before it is rethrown to the host.
    /// </summary>
    public static class ExceptionHandler
    {
        public static void Handle(Exception exception, ILogger logger)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));
            (logger ?? NullLogger.Instance).Error($"Printout generation failed: {exception.Message}", exception);
        }
    }
}
