using System;
using Castle.Core.Logging;

namespace PRIRONOR.CertificatePrintouts.Bridge.Logger
{
    /// <summary>
    /// Used inside a package's app domain in front of the host's logger. Exceptions are logged as
    /// plain exceptions carrying the original's text, since the package's own exception types
    /// can't be loaded in the host domain.
    /// </summary>
    public class CrossDomainSerializingLoggerDecorator : ForwardingLogger
    {
        public CrossDomainSerializingLoggerDecorator(ILogger logger) : base(logger)
        {
        }

        protected override Exception Convert(Exception exception) => exception == null ? null : new Exception(exception.ToString());

        public override ILogger CreateChildLogger(string loggerName) => new CrossDomainSerializingLoggerDecorator(Inner.CreateChildLogger(loggerName));
    }
}
