/*
 * Holds one traced business transaction and its ordered steps, and serializes itself to BTX XML
 * under a BusinessTransaction root. Steps are created through StartStep, which keeps at most one
 * step running by ending the previous one. It also stamps each new step with the trace flags for
 * the manager's current level. EndTransaction is one-way: it clears the log manager's root context
 * and ends every step, which in turn ends their requests. The filtered BTX used for upload leaves
 * out steps that recorded no requests.
 */
namespace SAP.Supportability.Tracing
{
    using SAP.Supportability.Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Client E2E tracing transaction.
    /// </summary>
    public sealed class E2ETraceTransaction : IE2ETraceTransaction
    {
        internal enum TransactionState
        {
            Started = 1,
            Ended = 2
        }
        private TransactionState state = TransactionState.Started;

        /// <summary>
        /// Constructs a new BTX transaction with the specified transactionName and time stamp.
        /// </summary>
        /// <param name="transactionName">Currently executed business transaction name.</param>
        public E2ETraceTransaction(string transactionName, string clientHost)
        {
            // Null or empty names throw ArgumentException; clientHost may be null.
            if (string.IsNullOrEmpty(transactionName))
            {
                throw new ArgumentException("Transaction transactionName cannot be null or empty.");
            }

            this.Name = transactionName;
            this.ClientHost = clientHost;
            this.steps = new List<IE2ETraceStep>();
            // Kept so that EndTransaction can clear the root context id that the manager sets for
            // this transaction.
            this.clientLogManager = SupportabilityFacade.Instance.ClientLogManager;
            this.ClientTrace = new List<ClientTraceType>();
            this.ClientType = BusinessTransactionClientType.Mobile;
            this.Id = Guid.NewGuid();
            this.Time = DateTimeOffset.Now;
            this.XmlVersion = "7.0.20";
            // Captured once, at creation: true only when the manager's level is Low. A later level
            // change does not update it.
            this.autoTraceCollection = (SupportabilityFacade.Instance.E2ETraceManager.TraceLevel == E2ETraceLevel.Low);
        }

        [SapXmlElement(ElementName = "name", IsAttribute = true, IsMandatory = true)]
        public string Name 
        { 
            get;
            internal set;
        }

        [SapXmlElement(ElementName = "time", IsAttribute = true, Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset Time
        {
            get;
            internal set;
        }

        [SapXmlElement(ElementName = "id", IsAttribute = true, Format = "hexBinary")]
        public Guid Id
        {
            get;
            internal set;
        }

        [SapXmlElement(ElementName = "clientHost", IsAttribute = true)]
        public string ClientHost
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "xmlVersion", IsAttribute = true)]
        public string XmlVersion
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "autoTraceCollection", IsAttribute = true)]
        public bool? autoTraceCollection
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "clientType", IsAttribute = true, DefaultValue = "Mobile")]
        public BusinessTransactionClientType ClientType
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "ClientInformation")]
        public string ClientInformation
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "ClientTrace")]
        public IList<ClientTraceType> ClientTrace
        {
            get;
            internal set;
        }

        [SapXmlElement(ElementName = "ProcessList")]
        public string ProcessList
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "TransactionStep")]
        public IReadOnlyList<IE2ETraceStep> Steps
        {
            get { return this.steps; }
        }

        public string Btx
        {
            // Serializes the whole transaction, including steps without requests, after an XML
            // declaration for version 1.0 and UTF-8.
            get { return new System.Xml.Linq.XDeclaration("1.0", "utf-8", null).ToString() + XmlSerializer.Serialize("BusinessTransaction", this, false); }
        }

        internal string FilteredBtx
        {
            get
            {
                //filter out steps that does not have any requests
                var clone = (E2ETraceTransaction)this.MemberwiseClone();
                // MemberwiseClone is shallow, so the clone shares everything except the replaced
                // step list, and the original transaction's steps are left untouched. For a
                // transaction whose steps hold 0, 2 and 0 requests, only the middle step is
                // serialized.
                clone.steps = steps.Where((s) => s.Requests.Count > 0).ToList();
                return new System.Xml.Linq.XDeclaration("1.0", "utf-8", null).ToString() + XmlSerializer.Serialize("BusinessTransaction", clone, false);
            }
        }

        public IE2ETraceStep ActiveStep 
        { 
            get
            {
                return this.activeStep;
            }
        }

        internal TransactionState E2ETransactionState
        {
            get
            {
                return this.state;
            }
        }

        public IE2ETraceStep StartStep()
        {
            // After the transaction has ended, this logs a warning and returns null instead of
            // throwing, so callers must check the result.
            if (this.state == TransactionState.Ended)
            {
                SupportabilityFacade.Instance.ClientLogManager.GetLogger(logId).LogWarning("Step could not be started as the active transaction has already been ended.");
                return null;
            }

            // A step that is still running is ended, with a warning, before the new one starts.
            if (this.activeStep != null && this.activeStep.Status != StepStatus.Ended)
            {
                SupportabilityFacade.Instance.ClientLogManager.GetLogger(logId).LogWarning("startStep() was called while the currently active step is in started status. Ending it and starting a new step.");
                this.activeStep.EndStep();
            }

            // The step id is the transaction guid's bytes as 32 uppercase hex digits plus the
            // 1-based index, so the second step's id ends in -2.
            int index = this.steps.Count + 1;
            var step = new E2ETraceStep()
                {
                    Id = BitConverter.ToString(this.Id.ToByteArray()).Replace("-", "") + "-" + index,
                    Name = "Step-" + index,
                    Time = DateTimeOffset.Now,
                    TraceFlags = GetTracelevelIntValue(),
                    RootContextId = this.Id
                };
            step.RequestType = TransactionStepRequestType.Http;

            step.Index = index;
            this.steps.Add(step);
            // The new step becomes the active one that the manager consults for ActiveTrace and
            // RequestTracingStatus.
            this.activeStep = step;

            return step;
        }

        /// <summary>
        /// Gets the Trace level int value.
        /// </summary>
        /// <returns></returns>
        private static int GetTracelevelIntValue()
        {
            // Reads the manager's level on every call, so steps started after a level change carry
            // the new flags. An unrecognised level falls back to the Medium value.
            int traceFlag = 0;
            switch (SupportabilityFacade.Instance.E2ETraceManager.TraceLevel)
            {
                case E2ETraceLevel.Low:
                    traceFlag = traceLevelLow;
                    break;
                case E2ETraceLevel.Medium:
                    traceFlag = traceLevelMid;
                    break;
                case E2ETraceLevel.High:
                    traceFlag = traceLevelHigh;
                    break;
                case E2ETraceLevel.None:
                    traceFlag = traceLevelNone;
                    break;
                default:
                    traceFlag = traceLevelMid;
                    break;
            }
            return traceFlag;
        }

        public void EndStep(IE2ETraceStep traceStep)
        {
            // Ends the given step directly, whether or not it belongs to this transaction or is
            // its active step.
            traceStep.EndStep();
        }

        public void EndTransaction()
        {
            if (this.state == TransactionState.Ended)
            {
                return;
            }

            // The state is set before the steps are ended. The active step reference is kept, so
            // ActiveStep still returns the last step, now ended.
            this.state = TransactionState.Ended;
            this.clientLogManager.SetRootContextId(null);

            foreach (var step in this.steps)
            {
                step.EndStep();
            }
        }

        /// <summary>
        /// Flag values assigned to each new step for the corresponding trace level.
        /// </summary>
        private const int traceLevelLow = 0;
        private const int traceLevelMid = -1995833344;
        private const int traceLevelHigh = -1626537984;
        private const int traceLevelNone = 524288;

        private List<IE2ETraceStep> steps;
        private SAP.Supportability.Logging.IClientLogManager clientLogManager;
        private const string logId = "com.sap.smp.supportability";

        private IE2ETraceStep activeStep;
    }
}
