/*
 * Defines the HTTP/JSON service contract for report sessions: clients create a session, list
 * sessions, fetch or complete one by id, and send keepalives, while in-process members raise
 * lifecycle events.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace DSMApplication.Service.V1.Contract
{
    [ServiceContract]
    public interface IEasyGenService
    {
        #region Methods
        [OperationContract]
        [WebInvoke(Method = "POST",
               UriTemplate = "/",
               RequestFormat = WebMessageFormat.Json,
               BodyStyle = WebMessageBodyStyle.Bare)]
        void NewReport(EasyGenReportSession request);
        /// <summary>
        /// Without OperationContract, these two methods and the events below are not exposed as
        /// service operations.
        /// </summary>
        void DisposeReport(string reportId);
        void PollResponse(string reportId);
        #endregion

        #region Events
        event EventHandler<ReportCreatedEventArgs> ReportCreated;
        event EventHandler<ReportTerminatedEventArgs> ReportTerminated;
        event EventHandler<ReportCompletedEventArgs> ReportCompleted;
        #endregion

        /// <summary>
        /// Shares its template with CompleteReport; the HTTP verb decides which operation runs.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/{reportId}/", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        ReportData GetReportData(string reportId);
        [OperationContract]
        [WebGet(UriTemplate = "/", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        List<string> GetReportList();
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/{reportId}/", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void CompleteReport(string reportId, CompletionData data);
        /// <summary>
        /// The timestamp comes from the query string as raw text, so the implementation must parse
        /// it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/{reportId}/keepalive/?timestamp={unixTimestamp}", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        void ReceiveKeepAlive(string reportId, string unixTimestamp);
        /// <summary>
        /// The "*" template matches every path, so OPTIONS requests to any report URL reach this
        /// method.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "OPTIONS", UriTemplate = "*")]
        void PreFlight();
    }
}
