using System;
using System.Runtime.Serialization;

namespace SAP.SecureStore
{
    /// <summary>
    /// This exception provides additional information to indicate additional information about the source of the exception.
    /// </summary>
    [Serializable]
    class DataVaultException : Exception, IDataVaultException
    {
        /// <summary>
        /// Constructs a <code>DataVaultException</code> without a message.
        /// </summary>
        /// <param name="type">Type type of exception</param>
        public DataVaultException(DataVaultExceptionType type)
            : this(type, type.ToString(), null) { }

        /// <summary>
        /// Constructs a <code>DataVaultException</code> with a message.
        /// </summary>
        /// <param name="type">Type type of exception</param>
        /// <param name="message">String message</param>
        public DataVaultException(DataVaultExceptionType type, string message)
            : this(type, message, null) { }

        /// <summary>
        /// Constructs a <code>DataVaultException</code> with a message.
        /// </summary>
        /// <param name="type">Type type of exception</param>
        /// <param name="message">Error message</param>
        /// <param name="innerException">Inner Exception</param>
        public DataVaultException(DataVaultExceptionType type, string message, Exception innerException)
            : base(message, innerException)
        {
            // The one- and two-argument constructors both end here. The setter is internal, so
            // code in this assembly can change Type after construction.
            Type = type;
        }

        /// <summary>
        /// Serializes the type of this exception into the <code>System.Runtime.Serialization.SerializationInfo</code>.
        /// </summary>
        /// <param name="info">System.Runtime.Serialization.SerializationInfo instance</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call must come first: it writes the message, stack trace and inner
            // exception, and skipping it would drop them from the serialized form.
            base.GetObjectData(info, context);
            // Stored as an int under the key "Type", so any reader must use the same key and cast
            // the int back to DataVaultExceptionType.
            info.AddValue("Type", (int)Type);
        }

        /// <summary>
        /// Gets the type of this exception.
        /// </summary>
        public DataVaultExceptionType Type { get; internal set; }
    }
}
