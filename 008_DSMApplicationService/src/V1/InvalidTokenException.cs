using System;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1
{
    /// <summary>
    /// Fault detail sent when the caller's validation token is not accepted.
    /// </summary>
    [Serializable]
    public class InvalidTokenException : Exception
    {
        public InvalidTokenException()
            : base("Token is invalid")
        {
        }

        public InvalidTokenException(string message)
            : base(message)
        {
        }

        protected InvalidTokenException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
