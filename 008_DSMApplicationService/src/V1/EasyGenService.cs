/*
 * Keeps one in-memory registry of report sessions keyed by report id and drives their lifecycle
 * through events. NewReport rejects duplicates and raises ReportCreated. The subscriber must then
 * call OnSucces from the event args, which is what actually stores the session, or OnFailure,
 * which throws. Clients then read the template with GetReportData and send keep-alives. A report
 * ends either through CompleteReport, which raises ReportCompleted, or by going stale, which
 * PollResponse reports once through ReportTerminated.
 */
using Castle.Core.Logging;
using DSMApplication.Service.V1.Contract;
using DSMApplication.Service.V1.Models;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;

namespace DSMApplication.Service.V1
{
    public class EasyGenService : IEasyGenService
    {
        /// <summary>
        /// PollResponse measures this in seconds, so a report with no keep-alive for 1200 seconds,
        /// twenty minutes, counts as timed out.
        /// </summary>
        private readonly int KEEP_ALIVE_TIMEOUT = 1200;
        /// <summary>
        /// Lazy builds the single instance on first access to Instance, and the private constructor
        /// prevents others, so every caller shares one report dictionary.
        /// </summary>
        private static readonly Lazy<EasyGenService> LazyInstance = new Lazy<EasyGenService>(() => new EasyGenService());
        private readonly Dictionary<string, EasyGenReport> _reports = new Dictionary<string, EasyGenReport>();

        private EasyGenService()
        {
        }

        public static EasyGenService Instance => LazyInstance.Value;

        protected ILogger Logger => ServiceLocator.Current.GetInstance<ILogger>();

        public event EventHandler<ReportCreatedEventArgs> ReportCreated;
        public event EventHandler<ReportTerminatedEventArgs> ReportTerminated;
        public event EventHandler<ReportCompletedEventArgs> ReportCompleted;

        public void NewReport(EasyGenReportSession session)
        {
            // Two checks reject a session: an id already registered, or an existing report with
            // the same report type and primary device id, e.g. a second report of one type for
            // device 7 while one is still held.
            if (_reports.ContainsKey(session.ReportId))
            {
                Logger.Error("Report " + session.ReportId + " already exists");
                throw new WebFaultException<string>("Report " + session.ReportId + " already exists", HttpStatusCode.InternalServerError);
            }

            if (_reports.Values.Any((r) => r.Sesssion.ReportType == session.ReportType &&
            r.Sesssion.PrimaryDeviceId == session.PrimaryDeviceId))
            {
                Logger.Error($"A report of type \'{session.ReportType}\' with primary device \'{session.PrimaryDeviceId}\' already exists.");
                throw new WebFaultException<string>($"A report of type \'{session.ReportType}\' with primary device \'{session.PrimaryDeviceId}\' already exists.", HttpStatusCode.InternalServerError);
            }

            // Only a subscriber can register the session, so a missing handler is treated as an
            // error instead of silently dropping the request.
            if (ReportCreated == null)
            {
                Logger.Error("Missing EasyGenService event subscriber(s)");
                throw new ArgumentNullException("ReportCreated");
            }

            // The handler runs synchronously: if it calls OnFailure during the call, that fault
            // propagates out of NewReport; if it calls OnSucces, the report is stored once this
            // returns.
            ReportCreated(this, new ReportCreatedEventArgs(session, this));
        }

        public void DisposeReport(string reportId)
        {
            // Dictionary.Remove returns false for an unknown id, so disposing a missing or already
            // removed report does nothing.
            _reports.Remove(reportId);
        }

        public void PollResponse(string reportId)
        {
            if (!_reports.ContainsKey(reportId))
            {
                Logger.Error("Report " + reportId + " not found");
                throw new Exception("Report " + reportId + " not found");
            }


            var report = _reports[reportId];

            // Example: with the last keep-alive at 10:00:00 UTC and a poll at 10:20:01, the cutoff
            // is 10:00:01, the last keep-alive is earlier, and the report counts as timed out.
            if (report.LastKeepAliveTime < DateTime.UtcNow.AddSeconds(-KEEP_ALIVE_TIMEOUT))
            {
                // The flag lets repeated polls after a timeout raise ReportTerminated only once;
                // CompleteReport also sets it, so a completed report never gets this event.
                if (!report.Sesssion.IsTerminated)
                {
                    ReportTerminated?.Invoke(this, new ReportTerminatedEventArgs(report.Sesssion));
                }
                report.Sesssion.IsTerminated = true;
            }
        }

        public ReportData GetReportData(string reportId)
        {
            if (!_reports.ContainsKey(reportId))
            {
                Logger.Error("Report " + reportId + " not found");
                throw new WebFaultException<string>("Report " + reportId + " not found", HttpStatusCode.NotFound);
            }

            var report = _reports[reportId];

            var excelData = report.Sesssion.ExcelData;
            var placeholders = report.Sesssion.ReportData;
            var devices = report.Sesssion.Devices;

            // Convert.ToBase64String throws ArgumentNullException when the session has no
            // ExcelData.
            return new ReportData
            {
                Template = Convert.ToBase64String(excelData),
                Placeholders = placeholders,
                Devices = devices,
                PrimaryDeviceId = report.Sesssion.PrimaryDeviceId,
                ReportType = report.Sesssion.ReportType,
                ReportTitle = report.Sesssion.ReportTitle,
                ServiceProviderId = report.Sesssion.ServiceProviderId
            };
        }

        public void CompleteReport(string reportId, CompletionData data)
        {
            if (!_reports.ContainsKey(reportId))
            {
                Logger.Error("Report " + reportId + " not found");
                throw new WebFaultException<string>("Report " + reportId + " not found", HttpStatusCode.NotFound);
            }

            // Both result files must arrive as non-empty base64 strings; the language is not
            // checked and may be null.
            if (data == null || string.IsNullOrEmpty(data.ExcelData) || string.IsNullOrEmpty(data.PdfData))
            {
                Logger.Error("Bad or incomplete completion data received");
                throw new WebFaultException<string>("Bad or incomplete completion data", HttpStatusCode.InternalServerError);
            }

            var report = _reports[reportId];

            // The session is flagged terminated before decoding, so even if
            // Convert.FromBase64String rejects a string with a FormatException, later polls raise
            // no ReportTerminated for it.
            report.Sesssion.IsTerminated = true;
            report.ResultPdfData = Convert.FromBase64String(data.PdfData);
            report.ResultExcelData = Convert.FromBase64String(data.ExcelData);
            report.ResultLanguage = data.Language;

            // PrimaryDevice must resolve to a device here or reading its SerialNumber throws; the
            // service provider id comes from the completion data, not the session.
            ReportCompleted?.Invoke(this, new ReportCompletedEventArgs(new EasyGenReportResponse
            {
                ReportId = reportId,
                PdfData = report.ResultPdfData,
                ExcelData = report.ResultExcelData,
                PrimaryDeviceSerialnumber = report.Sesssion.PrimaryDevice.SerialNumber,
                CustomerId = report.Sesssion.PrimaryDevice.CustomerId,
                Language = report.ResultLanguage,
                KeepAliveReceived = report.Sesssion.KeepAliveReceived,
                KeepAliveTerminated = false,
                ServiceProviderId = data.ServiceProviderId
            }, report.Sesssion.ReportType, report.Sesssion.ReportTitle));
        }

        public void ReceiveKeepAlive(string reportId, string unixTimestamp)
        {
            if (!_reports.ContainsKey(reportId))
            {
                Logger.Error("Received Easygen keepalive but report " + reportId + " not found");
                throw new WebFaultException<string>("Report " + reportId + " not found", HttpStatusCode.NotFound);
            }

            var report = _reports[reportId];
            // The timestamp is read as milliseconds since the Unix epoch and comes from the caller
            // rather than the server clock, which PollResponse compares it against; long.Parse
            // throws on non-numeric text.
            var keepAliveTime = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(unixTimestamp));

            report.LastKeepAliveTime = keepAliveTime.UtcDateTime;
            report.Sesssion.KeepAliveReceived = true;
        }

        public void PreFlight()
        {
        }

        public List<string> GetReportList() => _reports.Keys.ToList();

        /// <summary>
        /// Reached through ReportCreatedEventArgs.OnSucces; this is the only place a session enters
        /// the dictionary, and its keep-alive clock starts here.
        /// </summary>
        internal void OnReportAddSucces(EasyGenReportSession session)
        {

            if (_reports.ContainsKey(session.ReportId))
            {
                Logger.Error("Report " + session.ReportId + " already exists");
                throw new WebFaultException<string>("Report " + session.ReportId + " already exists", HttpStatusCode.InternalServerError);
            }

            _reports.Add(session.ReportId, new EasyGenReport(session)
            {
                LastKeepAliveTime = DateTime.UtcNow
            });
        }

        internal void OnReportAddFailure(string reason = null)
        {
            // Always throws; a null reason falls back to a generic message pointing at the log.
            var failText = reason ?? "Failed to creaete report session, see log";

            Logger.Error(failText);

            throw new WebFaultException<string>(failText, HttpStatusCode.InternalServerError);
        }
    }

    public class ReportCompletedEventArgs
    {
        public ReportCompletedEventArgs(EasyGenReportResponse easyGenReportResponse, string reportType, string Title)
        {
            this.EasyGenReportResponse = easyGenReportResponse;
            ReportType = reportType;
            ReportTitle = Title;
            ServiceProviderId = easyGenReportResponse.ServiceProviderId;
        }

        public EasyGenReportResponse EasyGenReportResponse { get; }
        public string ReportType { get; }
        public string ReportTitle { get; }

        public string ServiceProviderId { get; set; }

    }
    public class ReportTerminatedEventArgs
    {
        public ReportTerminatedEventArgs(EasyGenReportSession easyGenReportSession)
        {
            this.EasyGenReportSession = easyGenReportSession;
        }

        public EasyGenReportSession EasyGenReportSession { get; }
    }
    public class ReportCreatedEventArgs
    {
        public ReportCreatedEventArgs(EasyGenReportSession easyGenReportSession, EasyGenService service)
        {
            this.Session = easyGenReportSession;
            this._service = service;
        }

        /// <summary>
        /// These delegates are bound to this service instance's internal methods, so an event
        /// subscriber can store or reject the session through the args alone.
        /// </summary>
        public Action<EasyGenReportSession> OnSucces => _service.OnReportAddSucces;

        public Action<string> OnFailure => _service.OnReportAddFailure;

        public EasyGenReportSession Session { get; }
        private EasyGenService _service;
    }
}
