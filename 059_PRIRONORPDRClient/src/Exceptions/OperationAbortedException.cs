using System;

namespace PRIRONOR.PDR.Client.Exceptions
{
    /// <summary>
    /// Thrown when a request to the PDR was aborted before it completed.
    /// </summary>
    public class OperationAbortedException : Exception
    {
        public OperationAbortedException() : base("The request to the PDR was aborted.")
        {
        }
    }
}
