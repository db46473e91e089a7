/*
 * Base of the direct-connection exceptions. Each subclass fixes a numeric ErrorCode, and the
 * serialization constructor lets an instance be rebuilt from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.LARS.Contracts.Exceptions.Base
{
    [Serializable]
    public abstract class DirectConnectionException : Exception
    {
        public abstract int ErrorCode { get; }

        public DirectConnectionException() { }
        public DirectConnectionException(string message) : base(message) { }
        public DirectConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
