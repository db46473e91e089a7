/*
 * A message-carrying exception that can wrap an inner exception and be rebuilt from serialized
 * data.
 */
using System;
using System.Runtime.Serialization;


namespace PRIRONOR.CQRS.Commands
{
    [Serializable]
    public class DomainCommandSemanticValidationException: Exception
    {
        public DomainCommandSemanticValidationException(string message) : base(message)
        {
        }

        public DomainCommandSemanticValidationException(string message, Exception inner) : base(message, inner)
        {
        }
                
        /// <summary>
        /// Binary-formatter deserialization calls this constructor to restore the base Exception
        /// state, so removing it breaks deserialization.
        /// </summary>
        protected DomainCommandSemanticValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
