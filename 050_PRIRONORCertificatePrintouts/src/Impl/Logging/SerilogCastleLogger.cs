using System;
using Castle.Core.Logging;
using Serilog.Events;

namespace PRIRONOR.CertificatePrintouts.Impl.Logging
{
    /// <summary>
    /// A Castle logger that writes to a Serilog logger, with the logger's name as SourceContext.
    /// </summary>
    [Serializable]
    public abstract class SerilogCastleLogger : LevelFilteredLogger
    {
        protected SerilogCastleLogger(string name) : base(name, LoggerLevel.Trace)
        {
        }

        protected abstract Serilog.ILogger Target { get; }

        protected override void Log(LoggerLevel loggerLevel, string loggerName, string message, Exception exception)
        {
            LogEventLevel level;
            switch (loggerLevel)
            {
                case LoggerLevel.Fatal: level = LogEventLevel.Fatal; break;
                case LoggerLevel.Error: level = LogEventLevel.Error; break;
                case LoggerLevel.Warn: level = LogEventLevel.Warning; break;
                case LoggerLevel.Info: level = LogEventLevel.Information; break;
                case LoggerLevel.Debug: level = LogEventLevel.Debug; break;
                case LoggerLevel.Trace: level = LogEventLevel.Verbose; break;
                default: return;
            }

            Target.ForContext("SourceContext", loggerName).Write(level, exception, "{Message:l}", message);
        }
    }

    /// <summary>
    /// The library's <see cref="INamedLogger"/>, writing to Serilog's global logger.
    /// </summary>
    [Serializable]
    public class NamedLogger : SerilogCastleLogger, INamedLogger
    {
        public NamedLogger() : this("PRIRONOR.CertificatePrintouts")
        {
        }

        public NamedLogger(string name) : base(name)
        {
        }

        protected override Serilog.ILogger Target => Serilog.Log.Logger;

        public override ILogger CreateChildLogger(string loggerName) => new NamedLogger(Name + "." + loggerName);
    }

    /// <summary>
    /// Logger handed to a printout package: it writes to the given Serilog logger, which carries the
    /// generation's properties (such as its correlation id).
    /// </summary>
    public class PrintoutLogger : SerilogCastleLogger
    {
        private readonly Serilog.ILogger _logger;

        public PrintoutLogger(Serilog.ILogger logger) : this(logger, "PRINT")
        {
        }

        private PrintoutLogger(Serilog.ILogger logger, string name) : base(name)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        protected override Serilog.ILogger Target => _logger;

        public override ILogger CreateChildLogger(string loggerName) => new PrintoutLogger(_logger, Name + "." + loggerName);
    }
}
