/*
 * Represents one step of a traced transaction: it collects the HTTP requests issued during the
 * step and carries the attributes serialized as a TransactionStep element.
 * E2ETraceTransaction.StartStep creates the step and fills in its id, index, trace flags and root
 * context. StartRequest then copies these into each request's passport and correlation id. Ending
 * the step is one-way and ends every request it holds.
 */
namespace SAP.Supportability.Tracing
{
    using System;
    using System.Collections.Generic;

    [SapXmlElement(ElementName = "TransactionStep")]
    public sealed class E2ETraceStep : IE2ETraceStep
    {

        public E2ETraceStep()
        {
            this.requests = new List<IE2ETraceRequest>();
            this.ClientTrace = new List<ClientTraceType>();
            this.Events = new List<Event>();
            // Set at construction; E2ETraceTransaction.StartStep overwrites it with its own
            // timestamp.
            this.Time = DateTimeOffset.Now;
        }

        [SapXmlElement(ElementName = "Message", IsMandatory=true)]
        public IReadOnlyList<IE2ETraceRequest> Requests
        {
            get { return this.requests; }
        }

        public StepStatus Status
        {
            get
            {
                return this.stepState;
            }
        }

        /// <summary>
        /// 1-based position within the transaction, used as the middle part of each request's
        /// correlation id.
        /// </summary>
        public int Index
        {
            get;
            set;
        }

        public Guid RootContextId
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "traceflags", IsAttribute = true, Format = "hexBinary")]
        public int TraceFlags
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "name", IsMandatory = true, IsAttribute =true)]
        public string Name
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "time", IsAttribute = true, Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset Time
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "id", IsAttribute = true, IsMandatory=true)]
        public string Id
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

        [SapXmlElement(ElementName = "Event")]
        public IList<Event> Events
        {
            get;
            internal set;
        }

        [SapXmlElement(ElementName = "ucpu", IsAttribute = true)]
        public int? UCpu
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "kcpu", IsAttribute = true)]
        public int? KCpu
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "reqType", IsAttribute = true)]
        public TransactionStepRequestType? RequestType
        {
            get;
            set;
        }

        [SapXmlElement(ElementName = "screenshot")]
        public Screenshot Screenshot
        {
            get;
            set;
        }

        /// <summary>
        /// Starts the request.
        /// </summary>
        /// <returns>The <see cref="T:IE2ETraceRequest"/> object that represents the request in the current trace step.</returns>
        public IE2ETraceRequest StartRequest()
        {
            // An ended step rejects new requests with ArgumentException.
            if (this.stepState == StepStatus.Ended)
            {
                throw new ArgumentException("Step has already been ended.");
            }

            // Request numbers are 1-based and follow the list size, so the third request of a step
            // gets 3 and the name Message-3.
            uint index = (uint)this.Requests.Count+1;

            var rootContextGuid = this.RootContextId;
            // Each request gets a new guid of its own, used both in the passport and as the
            // request's transaction id.
            var transactionGuid = Guid.NewGuid();
            var traceFlags = this.TraceFlags;

            ExtendedPassport passport = new ExtendedPassport(rootContextGuid, transactionGuid, traceFlags);
            // The guid bytes are written as 32 uppercase hex digits with the dashes removed,
            // followed by the step index and the request index. For step 2, request 3, the result
            // ends in -2-3.
            var correlationId = string.Format("{0}-{1}-{2}",
                BitConverter.ToString(transactionGuid.ToByteArray()).Replace("-", ""),
                this.Index,
                index); // Format: P-S-R

            var message = new Message()
            {
                Id = index,
                Passport = passport,
                TransactionId = transactionGuid,
                CorrelationId = correlationId,
                Name = "Message-" + index,
                Protocol = MessageProtocol.Http,
                XTimeStamp = DateTimeOffset.Now,
            };

            IE2ETraceRequest request = new E2ETraceRequest(message);
            this.requests.Add(request);
            return request;
        }

        public void EndRequest(IE2ETraceRequest traceRequest)
        {
            traceRequest.EndRequest();
        }

        public void EndStep()
        {
            // A repeated call does nothing. The first call ends every request, which freezes their
            // data against further changes.
            if (this.stepState == StepStatus.Ended)
            {
                return;
            }
            this.stepState = StepStatus.Ended;

            foreach (var request in this.requests)
            {
                request.EndRequest();
            }
        }

        [SapXmlElement(ElementName = "PerformanceCounterDataCollector")]
        public PerformanceCounterDataCollector PerformanceCounterDataCollector
        {
            get;
            set;
        }

        private StepStatus stepState = StepStatus.Started;
        private List<IE2ETraceRequest> requests;
    }
}
