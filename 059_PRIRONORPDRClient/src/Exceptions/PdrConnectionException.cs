using System;

namespace PRIRONOR.PDR.Client.Exceptions
{
    /// <summary>
    /// Thrown when the PDR answers with a status the client does not expect, or an item it asks for is missing.
    /// </summary>
    public class PdrConnectionException : Exception
    {
        public PdrConnectionException(string message) : base(message)
        {
        }
    }
}
