using System;
using System.Runtime.Serialization;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions
{
    /// <summary>
    /// Base of the errors caused by the data a printout is generated from.
    /// </summary>
    [Serializable]
    public class PrintoutGenerationDataException : Exception
    {
        public PrintoutGenerationDataException() { }
        public PrintoutGenerationDataException(string message) : base(message) { }
        public PrintoutGenerationDataException(string message, Exception innerException) : base(message, innerException) { }
        protected PrintoutGenerationDataException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
