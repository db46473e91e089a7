using System;
using System.Collections.Generic;


namespace SAP.Supportability.Tracing
{
    /// <summary>
    /// Represents a request involved in E2E trace.
    /// </summary>
    public interface IE2ETraceRequest
    {
        /// <summary>
        /// Notifies that request is finished and its execution time can be measured (duration is computed).
        /// </summary>
        void EndRequest();

        /// <summary>
        /// Marks the instant before sending request's headers.
        /// </summary>
        void MarkSending();

        /// <summary>
        /// Marks the instant after sending request's headers.
        /// </summary>
        void MarkSent();

        /// <summary>
        /// Marks the instant before receiving response's headers.
        /// </summary>
        void MarkReceiving();

        /// <summary>
        /// Marks the instant after receiving response's headers.
        /// </summary>
        void MarkReceived();

        /// <summary>
        /// Sets the number of bytes sent.
        /// </summary>
        /// <param name="count">Number of bytes sent.</param>
        void SetByteCountSent(ulong count);

        /// <summary>
        /// Sets the number of bytes received.
        /// </summary>
        /// <param name="count">Number of bytes received.</param>
        void SetByteCountReceived(ulong count);

        /// <summary>
        /// Sets the request's headers.
        /// </summary>
        /// <param name="headers">Headers.</param>
        void SetRequestHeaders(string headers);

        /// <summary>
        /// Sets the request's headers.
        /// </summary>
        /// <param name="headers">Headers.</param>
        void SetRequestHeaders(IReadOnlyDictionary<string, string> headers);

        /// <summary>
        /// Sets the response's headers.
        /// </summary>
        /// <param name="headers">HTTP Response headers.</param>
        void SetResponseHeaders(string headers);

        /// <summary>
        /// Sets the response's headers.
        /// </summary>
        /// <param name="headers">HTTP Response headers.</param>
        void SetResponseHeaders(IReadOnlyDictionary<string,string> headers);

        /// <summary>
        /// Sets the request line.
        /// </summary>
        /// <param name="requestLine">Request line.</param>
        void SetRequestLine(string requestLine);

        /// <summary>
        /// Sets the return code.
        /// </summary>
        /// <param name="returnCode">Return code.</param>
        void SetReturnCode(string returnCode);

        /// <summary>
        /// Sets the duration in milliseconds.
        /// </summary>
        /// <param name="duration">Duration in milliseconds.</param>
        void SetDuration(ulong duration);

        /// <summary>
        /// Gets the Http message header that contains passport value associated with this request.
        /// </summary>
        string PassportHttpHeader { get; }

        /// <summary>
        /// Gets the Http message header that contains CorrelationID value associated with this request.
        /// </summary>
        string CorrelationIdHttpHeader { get; }

        /// <summary>
        /// Gets the associated transaction ID.
        /// </summary>
        Guid TransactionId { get; }
    }
}
