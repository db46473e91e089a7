// Stand-in for re-linq's Remotion.Linq.Utilities.ArgumentEmptyException (internal in the served package): the
// exception for an argument that is empty (an empty Guid, string or collection).
using System;
using System.Runtime.Serialization;

namespace Remotion.Linq.Utilities
{
    [Serializable]
    public class ArgumentEmptyException : ArgumentException
    {
        public ArgumentEmptyException(string paramName)
            : base($"Parameter '{paramName}' cannot be empty.", paramName)
        {
        }

        protected ArgumentEmptyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
