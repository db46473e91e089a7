using System;
using SAP.Supportability.Logging;

namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Sugar interface purely for readability of client code. Wraps the E2ETraceManager.
    /// </summary>
    public sealed class E2ETrace : IE2ETrace
    {
        /// <summary>
        /// The constructor casts the interface to E2ETraceManager, so passing any other
        /// IE2ETraceManager implementation throws InvalidCastException.
        /// </summary>
        private E2ETraceManager traceManager;
        private E2ETrace() { }
        public E2ETrace(IE2ETraceManager traceManager)
        {
            this.traceManager = (E2ETraceManager)traceManager;
        }

        /// <summary>
        /// Attempt to start a trace request. In case this is not allowed, exception will be thrown.
        /// </summary>
        /// <returns>The request.</returns>
        public IE2ETraceRequest StartTraceRequest()
        {
            // Read once so the status checked and the status in the exception message are the same
            // value.
            RequestTracingStatus requestTracingStatus = traceManager.RequestTracingStatus;

            if (requestTracingStatus == RequestTracingStatus.Allowed)
            {
                // Requests always go to the active step of the active transaction.
                return traceManager.ActiveTransaction.ActiveStep.StartRequest();
            }
            else
            {
                throw new InvalidOperationException("Starting Request is not allowed. Status: " + requestTracingStatus);
            }
        }

        /// <summary>
        /// Calls EndRequest() of the active E2ETraceRequest
        /// </summary>
        public void EndTraceRequest(IE2ETraceRequest traceRequest)
        {
            traceRequest.EndRequest();
        }

        /// <summary>
        /// Gets the value of the TraceLevel property.
        /// </summary>
        /// <value>The trace level.</value>
        public E2ETraceLevel TraceLevel
        {
            get
            {
                return traceManager.TraceLevel;
            }
        }
    }
}
