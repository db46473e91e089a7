namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Represents a transaction involved in E2E trace.
    /// </summary>
    public interface IE2ETraceTransaction
    {
        /// <summary>
        /// Ends the transaction.
        /// </summary>
        void EndTransaction();

        /// <summary>
        /// Starts a new step.
        /// </summary>
        /// <returns>Returns a step used to monitor the request execution with transaction step scope.</returns>
        IE2ETraceStep StartStep();

        /// <summary>
        /// Ends the specified step.
        /// </summary>
        /// <param name="traceStep">Trace Step returned by Start Step call.</param>
        void EndStep(IE2ETraceStep traceStep);

        /// <summary>
        /// Gets Btx for the specified transaction.
        /// </summary>
        string Btx { get; }

        /// <summary>
        /// Gets an active step associated with the thread. Returns null if there is no active step.
        /// </summary>
        IE2ETraceStep ActiveStep { get; }
    }
}
