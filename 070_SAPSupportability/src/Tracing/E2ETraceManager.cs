/*
 * Coordinates client end-to-end tracing. It owns at most one active transaction, reports whether
 * request tracing is allowed, and uploads the transaction's BTX XML through an uploader supplied
 * by the caller. Starting a transaction ends any unfinished predecessor, deletes the backup copy
 * saved in isolated storage, and points the client log manager's root context at the new
 * transaction id. An upload sends a BTX file left in storage by an earlier attempt if one exists.
 * Otherwise it filters the active transaction, writes that backup, sends it, and on HTTP 201 ends
 * the transaction and deletes the backup.
 */
namespace SAP.Supportability.Tracing
{
    using SAP.Supportability.Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Client E2E tracing manager.
    /// </summary>
    public sealed class E2ETraceManager : IE2ETraceManager
    {
        /// <summary>
        /// The single trace object is created once here, and ActiveTrace hands it out only while a
        /// step is running.
        /// </summary>
        public E2ETraceManager()
        {
            this.e2eTrace = new E2ETrace(this);
        }

        public Task<IE2ETraceTransaction> StartTransactionAsync(string transactionName)
        {
            return this.InternalStartTransactionAsync(transactionName);
        }

        /// <summary>
        /// Ending the previous transaction first also ends all its steps and requests, so nothing
        /// recorded later can attach to it. The backup is deleted before the new transaction
        /// exists, so a later upload builds its data from the new transaction.
        /// </summary>
        private async Task<IE2ETraceTransaction> InternalStartTransactionAsync(string transactionName)
        {
            E2ETraceTransaction ret = null;
            if (this.activeTransaction != null &&
                this.activeTransaction.E2ETransactionState != E2ETraceTransaction.TransactionState.Ended)
            {
                this.activeTransaction.EndTransaction();
            }

            await this.DeletePersistedBtxAsync();

            ret = new E2ETraceTransaction(transactionName, this.ClientHost) { ClientInformation = "ClientSDK:SMPClientSDK Win" };
            this.activeTransaction = ret;
            // The transaction id, in its standard string form, becomes the root context id for log
            // entries. A fresh correlation id is generated for each transaction.
            string requestIdPrefix = ret.Id.ToString();
            // The cast requires the facade's log manager to be a ClientLogManager; any other
            // implementation throws InvalidCastException here.
            var clientLogMgr = (ClientLogManager)SupportabilityFacade.Instance.ClientLogManager;
            clientLogMgr.SetRootContextId(requestIdPrefix);
            clientLogMgr.SmpCorrelationId = Guid.NewGuid().ToString();

            return ret;
        }

        /// <summary>
        /// Ignores any transaction that is not the current one, including every call when no
        /// transaction exists. A repeated call does nothing more, because the transaction checks
        /// its own state.
        /// </summary>
        public void EndTransaction(IE2ETraceTransaction transaction)
        {
            if (this.activeTransaction == null || this.activeTransaction != transaction)
            {
                return;
            }

            transaction.EndTransaction();
        }

        public Task UploadBtxAsync(IUploader uploader)
        {
            return this.InternalUploadBtxAsync(uploader);
        }

        /// <summary>
        /// E2ETraceTransaction's constructor and StartStep read this value, so a change affects
        /// only transactions and steps created afterwards.
        /// </summary>
        public E2ETraceLevel TraceLevel { 
            get
            {
                return this.traceLevel;
            }
            set
            {
                this.traceLevel = value;
            }
        }

        public IE2ETrace ActiveTrace
        {
            get
            {
                // Returns null unless the active transaction has a step that is still started.
                // Ending a transaction ends its steps, so an ended transaction also yields null.
                if (this.activeTransaction == null ||
                    this.activeTransaction.ActiveStep == null ||
                    this.activeTransaction.ActiveStep.Status == StepStatus.Ended)
                {
                    return null;
                }

                return this.e2eTrace;
            }
        }

        public RequestTracingStatus RequestTracingStatus
        {
            get
            {
                // The checks run from the outermost object inward, so the first missing or ended
                // level decides the result. Allowed requires a started transaction with a started
                // active step.
                if (this.activeTransaction == null)
                {
                    return RequestTracingStatus.NoActiveTransaction;
                }

                if (this.activeTransaction.E2ETransactionState == E2ETraceTransaction.TransactionState.Ended)
                {
                    return RequestTracingStatus.ActiveTransactionEnded;
                }

                var step = (E2ETraceStep)this.ActiveTransaction.ActiveStep;
                if (step == null)
                {
                    return RequestTracingStatus.NoActiveStep;
                }

                if (step.Status == StepStatus.Ended)
                {
                    return RequestTracingStatus.ActiveStepEnded;
                }

                return RequestTracingStatus.Allowed;
            }
        }

        public IE2ETraceTransaction ActiveTransaction
        {
            get
            {
                return this.activeTransaction;
            }
        }

        public string Btx
        {
            get
            {
                // Returns the unfiltered BTX, including steps without requests. It throws when no
                // transaction was ever started, while an ended transaction still produces its BTX.
                if (this.activeTransaction == null)
                {
                    throw new InvalidOperationException("There is no active transaction to generate BTX from.");
                }

                return this.activeTransaction.Btx;
            }
        }

        public string ClientHost 
        {
            get;
            set;
        }

        private const string btxFolder = "btx";
        /// <summary>
        /// Relative path inside isolated storage where the backup BTX is written before an upload.
        /// It is deleted after a success or a cancellation.
        /// </summary>
        private const string btxFullPath = btxFolder + "\\btx.xml";


        /// <summary>
        /// Each StartTransactionAsync call replaces this, and it is never reset to null, so the
        /// transaction stays readable after it ends.
        /// </summary>
        private E2ETraceTransaction activeTransaction = null;

        private IE2ETrace e2eTrace = null;

        private E2ETraceLevel traceLevel = E2ETraceLevel.Low;
    
        /// <summary>
        /// On status 201 the transaction is ended, if its data was the one sent, and the backup is
        /// removed. A cancellation removes the backup and rethrows as SupportabilityException with
        /// status 0. Any other send failure or status code throws and keeps the backup, so the next
        /// call uploads the saved file unless a new transaction is started first.
        /// </summary>
        private async Task InternalUploadBtxAsync(IUploader uploader)
        {
            bool btxFileExists = false;
            Stream btxStream = null;
            IsolatedStorageFile store = null;
            try
            {
                try
                {
                    // A failure to open the store or to probe the file is swallowed and leaves
                    // btxFileExists false, so the active transaction is used instead.
                    store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null);
                    btxFileExists = store.FileExists(btxFullPath);
                }
                catch (Exception)
                {
                }

                // Throws only when there is nothing to send at all: no transaction and no saved
                // file.
                if (this.activeTransaction == null && !btxFileExists)
                {
                    throw new InvalidOperationException("There is no active transaction.");
                }
              
                // A saved file takes precedence over the active transaction. The store is kept
                // open until the finally block, after the send.
                if (btxFileExists && store != null)
                {
                    btxStream = store.OpenFile(btxFullPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                else
                {
                    //the upload document should contain at least 1 Http Request that was sent by the application
                    this.CheckCanUpload();

                    //generate the filtered btx
                    var btx = this.activeTransaction.FilteredBtx;
                    // This runs only after CheckCanUpload has confirmed at least one request, so
                    // the filtered BTX always keeps at least one step. If that check throws,
                    // nothing is persisted or sent.
                    btxStream = new MemoryStream(Encoding.UTF8.GetBytes(btx));

                    //persist btx before upload starts as a backup
                    await this.PersistBtxAsync(btx);
                }

                var headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "multipart/form-data");


                //reset the btx steam's position to 0 before sending it
                btxStream.Seek(0, SeekOrigin.Begin);

                IUploadResult result = null;
                // The cancellation is held instead of being rethrown at once, so the backup can be
                // deleted and the stream released first.
                Exception canceledException = null;
                try
                {
                    result = await uploader.SendAsync(headers, btxStream);
                }
                catch (OperationCanceledException canceled)
                {
                    canceledException = canceled;
                }
                //upload failed for other reason
                catch (Exception e)
                {
                    // Status 0 in the attached result marks a failure where no HTTP response was
                    // obtained. The backup file stays in place for the next attempt.
                    throw new SupportabilityException(e.Message, e) { UploadResult = new UploadResult(0, e.Message) };
                }

                // The lambda captures the btxStream variable itself, so setting it to null here
                // stops the finally block from disposing it a second time. Errors during cleanup
                // are ignored so that they never replace the upload outcome.
                Func<Task> cleanup = async () =>
                {
                    // previously indicated exception might trigger http client (.net native) dispose which again closes the stream
                    // Stop sending application data to a remote host by closing the outgoing stream. A System.IO.IOException is thrown if the stream is closed before this method call.
                    try
                    {
                        if (btxStream != null)
                        {
                            btxStream.Dispose();
                            btxStream = null;
                        }

                        await this.DeletePersistedBtxAsync();
                    }
                    catch (Exception)
                    {
                        // dump exception
                    }
                };

                // attempt cleanup before exception is thrown up to caller
                if (canceledException != null)
                {
                    await cleanup();
                    throw new SupportabilityException(canceledException.Message, canceledException) { UploadResult = new UploadResult(0, canceledException.Message) };
                }

                // http result is available
                if (result.ResponseStatusCode != 201)
                {
                    // Any status other than 201 counts as a failure. For example, 404 gives
                    // "Missing or wrong registration ID" and 500 gives "Unexpected server status
                    // received(500)". The server's result object is attached unchanged.
                    string errorStr = null;
                    if (!errorMap.TryGetValue(result.ResponseStatusCode, out errorStr))
                    {
                        errorStr = "Unexpected server status received" + "(" + result.ResponseStatusCode + ")";
                    }

                    throw new SupportabilityException(errorStr) { UploadResult = result };
                }

                // A transaction is ended only when its own data was uploaded. Uploading a saved
                // file leaves the current transaction running.
                if (!btxFileExists)
                {
                    //call EndTransaction to end this transaction only
                    if (this.activeTransaction != null)
                    {
                        this.activeTransaction.EndTransaction();
                    }
                }

                await cleanup();
            }
            finally
            {
                // Runs on every path, including the early throws. It disposes the store and any
                // stream that cleanup has not already released.
                if (store != null)
                {
                    store.Dispose();
                }
                
                if (btxStream != null)
                {
                    btxStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Known server status codes, each with the message used for a failed upload.
        /// </summary>
        internal static IReadOnlyDictionary<int, string> errorMap = new Dictionary<int, string>
        {
            {400, "Wrong content type"},
            {401, "Authentication failure"},
            {403, "Upload forbidden"},
            {404, "Missing or wrong registration ID"},
            {405, "Only POST operation is allowed"},
        };

        internal const string unexpectedServerStatus = "Unexpected server status received";

        #region private helper methods

        private void CheckCanUpload()
        {
            // Throws when the transaction has no steps or when none of its steps holds a request.
            // A step whose Requests is null counts as empty.
            var steps = this.activeTransaction.Steps;
            if (steps == null ||
                steps.Count == 0 ||
                steps.Where((s) => (s.Requests != null && s.Requests.Count > 0)).Count() == 0)
            {
                throw new InvalidOperationException(
                    "The BTX document cannot be generated. The active transaction must contain at least 1 step with at least 1 request");
            }
        }

        /// <summary>
        /// Maps a trace flag value to a level; any value not listed gives None.
        /// </summary>
        private E2ETraceLevel TraceFlagsToLevel(int traceFlags)
        {
            switch (traceFlags)
            {
                case 2697:
                    return E2ETraceLevel.Medium;
                case 0:
                    return E2ETraceLevel.Low;
                case 3487:
                    return E2ETraceLevel.High;
                default:
                    return E2ETraceLevel.None;
            }
        }

        private async Task PersistBtxAsync(string btx)
        {
            // Writes the BTX as UTF-8 into the store scoped to user, domain and assembly, creating
            // the folder first. CreateFile replaces an earlier file of the same name.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null))
            {
                if (!store.DirectoryExists(btxFullPath))
                {
                    store.CreateDirectory(btxFolder);
                }

                using (IsolatedStorageFileStream file = store.CreateFile(btxFullPath))
                {
                    byte[] btxBytes = Encoding.UTF8.GetBytes(btx.ToCharArray());
                    await file.WriteAsync(btxBytes, 0, btxBytes.Length);
                }
            }
        }

        internal async Task DeletePersistedBtxAsync()
        {
            // Runs on a thread-pool task and swallows every exception, so a missing file or an
            // unavailable store is not reported to callers.
            await Task.Run(() =>
            {
                try
                {
                    using (IsolatedStorageFile store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null))
                    {
                        store.DeleteFile(btxFullPath);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        #endregion
    }
}
