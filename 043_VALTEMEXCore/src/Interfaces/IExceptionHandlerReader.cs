using System.Collections.Generic;

namespace VALTEMEX.Core
{
    /// <summary>
    /// Reads the configured exception handlers.
    /// </summary>
    public interface IExceptionHandlerReader
    {
        IList<IExceptionHandlerConfiguration> ExceptionHandlerCollection { get; }
    }

    /// <summary>
    /// How one exception type is handled: consumed or not, translated to another type, logged or not.
    /// </summary>
    public interface IExceptionHandlerConfiguration
    {
        string ExceptionType { get; set; }
        bool Consume { get; set; }
        string TranslationExceptionType { get; set; }
        bool Log { get; set; }
    }
}
