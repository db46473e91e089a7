/*
 * Exception thrown by the HTTP client extensions on a non-success response, carrying the server's
 * message, numeric code and detail map.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DSMSync.Processes.Exceptions
{
    [Serializable]
    internal class RpcException : Exception
    {
        public RpcException()
        {
        }

        public RpcException(string message) : base(message)
        {
        }

        public RpcException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Only this constructor sets Code and Details; the others leave Code at 0 and Details
        /// null.
        /// </summary>
        public RpcException(string message, int code, Dictionary<string, string> details) : this(message)
        {
            Code = code;
            Details = details;
        }

        protected RpcException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public int Code { get; }
        public Dictionary<string, string> Details { get; }
    }
}
