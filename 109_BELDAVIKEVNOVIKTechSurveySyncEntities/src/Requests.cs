/*
 * Builds the query paths for paging survey data from the gateway. BasicRequest keeps a batch size
 * and a starting sequence number and formats them into a path. Each subclass only supplies the
 * entity set name that comes first in that path.
 */
namespace BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies
{
    /// <summary>
    /// One page of survey entities: at most BatchSize entities whose sequence number is above
    /// SequenceNumber. ToString gives the path below the gateway's survey endpoint.
    /// </summary>
    public abstract class BasicRequest
    {
        protected BasicRequest(int batchSize, long sequenceNumber)
        {
            BatchSize = batchSize;
            // Both values are fixed at construction, so each page needs a new request object.
            SequenceNumber = sequenceNumber;
        }

        public int BatchSize { get; }

        public long SequenceNumber { get; }

        /// <summary>
        /// The entity set this request pages through, e.g. "questions".
        /// </summary>
        protected abstract string EntitySet { get; }

        public override string ToString()
        {
            // For example, new QuestionRequest(100, 42) gives
            // "questions?sequenceNumber=42&batchSize=100". The numbers go in as they are, with no
            // check that they are positive.
            return $"{EntitySet}?sequenceNumber={SequenceNumber}&batchSize={BatchSize}";
        }
    }

    public class SurveyRequest : BasicRequest
    {
        public SurveyRequest(int batchSize, long sequenceNumber) : base(batchSize, sequenceNumber) { }

        /// <summary>
        /// The text after =&gt; becomes the first part of the path ToString builds, so changing it
        /// changes which entity set the request names.
        /// </summary>
        protected override string EntitySet => "surveys";
    }

    public class SurveyLocalizationRequest : BasicRequest
    {
        public SurveyLocalizationRequest(int batchSize, long sequenceNumber) : base(batchSize, sequenceNumber) { }

        protected override string EntitySet => "surveylocalizations";
    }

    public class QuestionRequest : BasicRequest
    {
        public QuestionRequest(int batchSize, long sequenceNumber) : base(batchSize, sequenceNumber) { }

        protected override string EntitySet => "questions";
    }

    public class QuestionLocalizationRequest : BasicRequest
    {
        public QuestionLocalizationRequest(int batchSize, long sequenceNumber) : base(batchSize, sequenceNumber) { }

        protected override string EntitySet => "questionlocalizations";
    }

    public class PreDefAnswearRequest : BasicRequest
    {
        public PreDefAnswearRequest(int batchSize, long sequenceNumber) : base(batchSize, sequenceNumber) { }

        protected override string EntitySet => "predefanswears";
    }

    public class PreDefAnswearLocalizationRequest : BasicRequest
    {
        public PreDefAnswearLocalizationRequest(int batchSize, long sequenceNumber) : base(batchSize, sequenceNumber) { }

        protected override string EntitySet => "predefanswearlocalizations";
    }
}
