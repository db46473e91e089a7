using Castle.Core.Logging;

namespace PRIRONOR.CertificatePrintouts.Bridge.Logger
{
    /// <summary>
    /// Lets a package's app domain log through a host logger that can't cross the domain
    /// boundary itself: the decorator is passed by reference and runs in the host domain.
    /// </summary>
    public class CrossDomainLoggerDecorator : ForwardingLogger
    {
        public CrossDomainLoggerDecorator(ILogger logger) : base(logger)
        {
        }

        public override ILogger CreateChildLogger(string loggerName) => new CrossDomainLoggerDecorator(Inner.CreateChildLogger(loggerName));
    }
}
