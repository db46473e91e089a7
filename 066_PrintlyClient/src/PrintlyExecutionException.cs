/*
 * Exception raised when a Printly run fails, carrying the process return code and its mapping onto
 * PrintlyExecutionErrorKind. PrintlyClient calls the static Throw helper after a nonzero exit;
 * Throw maps the code to a kind and formats the message. The remaining constructors follow the
 * usual exception pattern, including the serialization constructor.
 */
#region

using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Printly.Client.Internals;

#endregion

namespace Printly.Client
{
    [Serializable]
    public class PrintlyExecutionException : Exception
    {
        public PrintlyExecutionErrorKind ExecutionErrorKind { get; }
        public int ReturnCode { get; }

        /// <summary>
        /// Leaves Message at the base default, whereas Throw uses the overload that also takes a
        /// message.
        /// </summary>
        public PrintlyExecutionException(PrintlyExecutionErrorKind errorKind, int returnCode)
        {
            ReturnCode = returnCode;
            ExecutionErrorKind = errorKind;
        }

        public PrintlyExecutionException(string message) : base(message)
        {
        }

        public PrintlyExecutionException(string message, PrintlyExecutionErrorKind errorKind, int returnCode)
            : base(message)
        {
            ReturnCode = returnCode;
            ExecutionErrorKind = errorKind;
        }

        public PrintlyExecutionException(string message, Exception inner) : base(message, inner)
        {
        }

        protected PrintlyExecutionException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        public PrintlyExecutionException()
        {
        }

        public static void Throw(int returnCode)
        {
            var errorKind = PrintlyExecutionErrorKind.Unrecognized;
            // A code matching a PrintlyExecutionErrorKind member keeps that kind; any other code
            // becomes Unrecognized, while ReturnCode still holds the raw number.
            if (Enum.IsDefined(typeof(PrintlyExecutionErrorKind), returnCode))
            {
                errorKind = (PrintlyExecutionErrorKind) returnCode;
            }

            // Formats the Errors.ErrorExecutingPrintly template with the current culture, passing
            // the kind as the first argument and the code as the second.
            throw new PrintlyExecutionException(string.Format(CultureInfo.CurrentCulture,
                Errors.ErrorExecutingPrintly,
                errorKind,
                returnCode), errorKind, returnCode);
        }
    }
}
