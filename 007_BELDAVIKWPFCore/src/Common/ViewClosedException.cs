/*
 * Exception type with the three usual constructors, each passing its arguments to Exception.
 */
using System;

namespace BELDAVIK.WPF.Core.Common
{
    public class ViewClosedException : Exception
    {
        public ViewClosedException()
            : base()
        {

        }

        public ViewClosedException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        public ViewClosedException(string message)
            : base(message)
        {

        }
    }
}
