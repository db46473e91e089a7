/*
 * Wraps a Castle ILogger and forwards each call to the wrapped logger, at the same level and with
 * the same arguments. Every overload that takes an exception first runs it through Convert, so a
 * subclass can change how exceptions reach the inner logger in one place. Message-only and
 * format-only overloads skip Convert. CreateChildLogger is left to subclasses so that a child
 * logger keeps the same wrapping as its parent.
 */
using System;
using Castle.Core.Logging;

namespace PRIRONOR.CertificatePrintouts.Bridge.Logger
{
    /// <summary>
    /// Base of the loggers that pass every entry on to another logger at the same level. It is
    /// passed between app domains by reference.
    /// </summary>
    public abstract class ForwardingLogger : MarshalByRefObject, ILogger
    {
        /// <summary>
        /// Passing a null logger throws ArgumentNullException, so Inner is never null and none of
        /// the forwarding members below check it.
        /// </summary>
        protected ForwardingLogger(ILogger logger)
        {
            Inner = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Set once in the constructor. Subclasses also use it in CreateChildLogger to get the
        /// inner logger's child, which they then wrap.
        /// </summary>
        protected ILogger Inner { get; }

        /// <summary>
        /// The exception as it is handed to the inner logger.
        /// </summary>
        protected virtual Exception Convert(Exception exception) => exception;

        /// <summary>
        /// Both shown subclasses return a new instance of their own type around
        /// Inner.CreateChildLogger(loggerName). Returning the inner child unwrapped would skip that
        /// subclass's Convert for the child's entries.
        /// </summary>
        public abstract ILogger CreateChildLogger(string loggerName);

        /// <summary>
        /// Lives as long as its app domain; no lease expires it while a package holds it.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        /// <summary>
        /// Reads the inner logger's flag on each call instead of caching it, so callers that test
        /// it before building a costly message see the inner logger's current setting.
        /// </summary>
        public bool IsTraceEnabled => Inner.IsTraceEnabled;
        public void Trace(string message) => Inner.Trace(message);
        /// <summary>
        /// The factory is passed on without being called, so the inner logger decides whether the
        /// message is ever built.
        /// </summary>
        public void Trace(Func<string> messageFactory) => Inner.Trace(messageFactory);
        /// <summary>
        /// For example, in CrossDomainSerializingLoggerDecorator a package exception becomes new
        /// Exception(original.ToString()) here. A null exception stays null in both the base
        /// Convert and that override.
        /// </summary>
        public void Trace(string message, Exception exception) => Inner.Trace(message, Convert(exception));
        /// <summary>
        /// The format string and argument array are passed through unchanged, and the inner logger
        /// does the formatting.
        /// </summary>
        public void TraceFormat(string format, params object[] args) => Inner.TraceFormat(format, args);
        public void TraceFormat(Exception exception, string format, params object[] args) => Inner.TraceFormat(Convert(exception), format, args);
        public void TraceFormat(IFormatProvider formatProvider, string format, params object[] args) => Inner.TraceFormat(formatProvider, format, args);
        public void TraceFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) => Inner.TraceFormat(Convert(exception), formatProvider, format, args);

        /// <summary>
        /// The Debug overloads follow the same pattern as Trace: a flag read live, the factory left
        /// unevaluated, and only the exception overloads going through Convert.
        /// </summary>
        public bool IsDebugEnabled => Inner.IsDebugEnabled;
        public void Debug(string message) => Inner.Debug(message);
        public void Debug(Func<string> messageFactory) => Inner.Debug(messageFactory);
        public void Debug(string message, Exception exception) => Inner.Debug(message, Convert(exception));
        public void DebugFormat(string format, params object[] args) => Inner.DebugFormat(format, args);
        public void DebugFormat(Exception exception, string format, params object[] args) => Inner.DebugFormat(Convert(exception), format, args);
        public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args) => Inner.DebugFormat(formatProvider, format, args);
        public void DebugFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) => Inner.DebugFormat(Convert(exception), formatProvider, format, args);

        /// <summary>
        /// Info forwards in the same way, with Convert applied only where an exception is given.
        /// </summary>
        public bool IsInfoEnabled => Inner.IsInfoEnabled;
        public void Info(string message) => Inner.Info(message);
        public void Info(Func<string> messageFactory) => Inner.Info(messageFactory);
        public void Info(string message, Exception exception) => Inner.Info(message, Convert(exception));
        public void InfoFormat(string format, params object[] args) => Inner.InfoFormat(format, args);
        public void InfoFormat(Exception exception, string format, params object[] args) => Inner.InfoFormat(Convert(exception), format, args);
        public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args) => Inner.InfoFormat(formatProvider, format, args);
        public void InfoFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) => Inner.InfoFormat(Convert(exception), formatProvider, format, args);

        /// <summary>
        /// Warn forwards in the same way; an exception-free overload never calls Convert.
        /// </summary>
        public bool IsWarnEnabled => Inner.IsWarnEnabled;
        public void Warn(string message) => Inner.Warn(message);
        public void Warn(Func<string> messageFactory) => Inner.Warn(messageFactory);
        public void Warn(string message, Exception exception) => Inner.Warn(message, Convert(exception));
        public void WarnFormat(string format, params object[] args) => Inner.WarnFormat(format, args);
        public void WarnFormat(Exception exception, string format, params object[] args) => Inner.WarnFormat(Convert(exception), format, args);
        public void WarnFormat(IFormatProvider formatProvider, string format, params object[] args) => Inner.WarnFormat(formatProvider, format, args);
        public void WarnFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) => Inner.WarnFormat(Convert(exception), formatProvider, format, args);

        /// <summary>
        /// When ExceptionHandler.Handle is given one of these loggers, its Error(message,
        /// exception) call lands on the overload below, so the host receives the converted
        /// exception.
        /// </summary>
        public bool IsErrorEnabled => Inner.IsErrorEnabled;
        public void Error(string message) => Inner.Error(message);
        public void Error(Func<string> messageFactory) => Inner.Error(messageFactory);
        public void Error(string message, Exception exception) => Inner.Error(message, Convert(exception));
        public void ErrorFormat(string format, params object[] args) => Inner.ErrorFormat(format, args);
        public void ErrorFormat(Exception exception, string format, params object[] args) => Inner.ErrorFormat(Convert(exception), format, args);
        public void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args) => Inner.ErrorFormat(formatProvider, format, args);
        public void ErrorFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) => Inner.ErrorFormat(Convert(exception), formatProvider, format, args);

        /// <summary>
        /// Fatal is the last level and follows the same rules as the levels above.
        /// </summary>
        public bool IsFatalEnabled => Inner.IsFatalEnabled;
        public void Fatal(string message) => Inner.Fatal(message);
        public void Fatal(Func<string> messageFactory) => Inner.Fatal(messageFactory);
        public void Fatal(string message, Exception exception) => Inner.Fatal(message, Convert(exception));
        public void FatalFormat(string format, params object[] args) => Inner.FatalFormat(format, args);
        public void FatalFormat(Exception exception, string format, params object[] args) => Inner.FatalFormat(Convert(exception), format, args);
        public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args) => Inner.FatalFormat(formatProvider, format, args);
        /// <summary>
        /// The exception comes first, matching the argument order of ILogger, and Convert runs
        /// before the call is passed on.
        /// </summary>
        public void FatalFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args) => Inner.FatalFormat(Convert(exception), formatProvider, format, args);
    }
}
