using Castle.Core.Logging;

namespace PRIRONOR.CertificatePrintouts.Impl.Logging
{
    /// <summary>
    /// The logger of the printout process classes, named after the library.
    /// </summary>
    public interface INamedLogger : ILogger
    {
    }
}
