using System;
using System.Threading.Tasks;

namespace SAP.Supportability.Tracing
{    /// <summary>
     /// Manager that controls E2E trace flow and upload.
     /// </summary>
    public interface IE2ETraceManager
    {
        /// <summary>
        /// Updates the trace level used by the traces obtained from GetTrace method.
        /// </summary>
        E2ETraceLevel TraceLevel { get; set; }

        /// <summary>
        /// Gets an E2E trace where you can track the execution time and other related metrics for requests to the remote service.
        /// </summary>
        ///<returns>Object used to keep track of the request.</returns>
        IE2ETrace ActiveTrace { get; }

        /// <summary>
        /// Gets an E2E trace transaction that is associated with the current thread. Returns null if there's no
        /// active transaction.
        /// </summary>
        IE2ETraceTransaction ActiveTransaction {get;}

        /// <summary>
        /// Performs an asynchronous operation that starts an E2E trace transaction. If there's an already active
        /// transaction on the current thread, it will be ended before starting a new transaction. If there's
        /// an active step in the already active transaction, it will also be ended before starting a new transaction.
        /// </summary>
        /// <param name="transactionName">The name of the transaction.</param>
        /// <returns>The task that performs starts a new E2E trace transaction.</returns>
        /// <remarks>If a transaction was active, the end transaction operation will trigger the upload of all the
        /// traces and logs to the server.</remarks>
        Task<IE2ETraceTransaction> StartTransactionAsync(string transactionName);

        /// <summary>
        /// Ends the specified trace transaction. After end transaction is called, the upload of all the
        /// traces and logs to the server will be performed.
        /// </summary>
        /// <param name="transaction">Transaction object that is returned by the start transaction call.</param>
        void EndTransaction(IE2ETraceTransaction transaction);

        /// <summary>
        /// Uploads Btx to the E2E tracing server.
        /// </summary>
        /// <param name="uploader">The description of the upload payload.</param>
        /// <returns>The task that performs upload operation.</returns>
        Task UploadBtxAsync(IUploader uploader);

        /// <summary>
        /// Gets the Btx content. This property is used when an application would like to handle Btx upload
        /// by itself.
        /// </summary>
        string Btx { get; }
    }
}
