namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Represents E2E trace.
    /// </summary>
    public interface IE2ETrace
    {
        /// <summary>
        /// Notifies that request is started and tracing is about to be performed.
        /// </summary>
        /// <returns>Used to monitor request.</returns>
        IE2ETraceRequest StartTraceRequest();

        /// <summary>
        /// Notifies that request's tracing has ended and tracing data can be collected by diagnostics agent.
        /// </summary>
        /// <param name="traceRequest">Request object returned by StartTraceRequest.</param>
        void EndTraceRequest(IE2ETraceRequest traceRequest);

        /// <summary>
        /// Gets the E2E trace level that is being used.
        /// </summary>
        E2ETraceLevel TraceLevel { get; }
    }
}
