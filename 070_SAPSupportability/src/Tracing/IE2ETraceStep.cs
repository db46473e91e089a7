using System.Collections.Generic;


namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Represents the status of a step.
    /// </summary>
    public enum StepStatus
    {
        /// <summary>
        /// Step is just started, it is active.
        /// </summary>
        Started = 1,

        /// <summary>
        /// Step is ended, it is no longer active.
        /// </summary>
        Ended
    }


    /// <summary>
    /// Represents a transaction step involved in E2E trace.
    /// </summary>
    public interface IE2ETraceStep
    {
        /// <summary>
        /// Ends the step by setting it to ended step status.
        /// </summary>
        void EndStep();

        /// <summary>
        /// Starts a new request.
        /// </summary>
        /// <returns>Returns a Request used to monitor the request executions.</returns>
        IE2ETraceRequest StartRequest();

        /// <summary>
        /// Ends the request.
        /// </summary>
        /// <param name="traceRequest">Trace request object returned by start request call.</param>
        void EndRequest(IE2ETraceRequest traceRequest);

        /// <summary>
        /// Gets the requests.
        /// </summary>
        IReadOnlyList<IE2ETraceRequest> Requests { get; }

        /// <summary>
        /// Gets the status of the step.
        /// </summary>
        StepStatus Status { get; }
    } 
}
