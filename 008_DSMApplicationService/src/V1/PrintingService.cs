/*
 * Exposes the local machine's print queues as a WCF service. It lists printers with their status
 * flags, resolutions and paper sizes, and prints caller-supplied data as raw printer commands,
 * SVG, or a XAML flow document. GetPrinters and Print first require the injected token facade to
 * accept the caller's token as valid or renewed, then resolve queues through the local print
 * server, where an empty name means the default queue. Each printing path submits the job,
 * re-reads the queue status through the same mapping used for listing, and reports success only
 * when no error flag is set. Failures reach the client as typed WCF faults, and
 * BeginPrint/EndPrint wrap Print in the asynchronous begin/end pattern.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Printing;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Xml;
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using PRIRONOR.TD.Contracts.Printing;
using PRIRONOR.TD.Contracts.Printing.Faults;
using PRIRONOR.TD.Contracts.Tokens;
using Svg;

namespace DSMApplication.Service.V1
{
   /// <summary>
   /// WCF refuses to activate this service unless the host runs with ASP.NET compatibility mode
   /// enabled.
   /// </summary>
   [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
   public class PrintingService : IPrintingService
   {
      /// <summary>
      /// Defaults to a logger that discards messages, so the Logger calls below work even when no
      /// logger is assigned.
      /// </summary>
      public ILogger Logger { get; set; } = NullLogger.Instance;

      public PrintingService(IValidationTokenFacade tokenFacade)
      {
         if (tokenFacade == null) { throw new ArgumentNullException(nameof(tokenFacade)); }

         _tokenFacade = tokenFacade;
      }

      /// <summary>
      /// A token counts as accepted when it is valid or was renewed during the check; any other
      /// validation result makes the operation fault.
      /// </summary>
      private static readonly TokenValidationResult[] AcceptableValidationResults
         = new[] {TokenValidationResult.IsValid, TokenValidationResult.WasRenewed};

      private readonly IValidationTokenFacade _tokenFacade;

      #region GetPrinters

      public IEnumerable<PrinterInfo> GetPrinters()
      {
         // The token check runs before any print server access, so an unaccepted token gets an
         // InvalidTokenException fault and never sees printer names.
         if (!ValidationTokenWrapper.WrapWithFault(() => _tokenFacade.IsValid(AcceptableValidationResults)))
         {
            throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
         }

         Logger.Debug("Getting printer list");
         var printers = new List<PrinterInfo>();

         using (var ps = new LocalPrintServer())
         {
            // Read once before the loop, so each queue is compared against the same default.
            var defaultPrinterQueue = ps.DefaultPrintQueue;
            foreach (var pq in ps.GetPrintQueues())
            {
               // A queue that fails to map is logged and skipped, so the returned list can be
               // partial or empty instead of the call failing.
               try
               {
                  // The comparison ignores case. With no default queue the right side is null and
                  // no printer is marked default.
                  var pInfo = MapPrinter(pq, string.Equals(pq.Name, defaultPrinterQueue?.Name, StringComparison.InvariantCultureIgnoreCase));
                  Logger.Debug($"Printer Info:: {pInfo}");
                  printers.Add(pInfo);
               }
               catch (Exception e)
               {
                  Logger.Error("Error while iterating through printer list", e);
               }
            }
         }

         return printers;
      }

      private static PrinterInfo MapPrinter(PrintQueue printer, bool isDefault = false)
      {
         // Null X or Y resolutions become 0. When capabilities or paper sizes are unavailable, the
         // lists fall back to empty sequences instead of null.
         return new PrinterInfo(printer.Name)
         {
            IsDefault = isDefault,
            IsPendingDeletion = printer.IsPendingDeletion,
            IsOffline = printer.IsOffline,
            IsNotAvailable = printer.IsNotAvailable,
            HasPaperProblem = printer.HasPaperProblem,
            HasToner = printer.HasToner,
            IsBusy = printer.IsBusy,
            IsDoorOpened = printer.IsDoorOpened,
            IsIOActive = printer.IsIOActive,
            IsInError = printer.IsInError,
            IsInitializing = printer.IsInitializing,
            IsOutOfMemory = printer.IsOutOfMemory,
            IsOutOfPaper = printer.IsOutOfPaper,
            IsOutputBinFull = printer.IsOutputBinFull,
            IsPaperJammed = printer.IsPaperJammed,
            IsPaused = printer.IsPaused,
            IsPowerSaveOn = printer.IsPowerSaveOn,
            IsPrinting = printer.IsPrinting,
            IsProcessing = printer.IsProcessing,
            IsQueued = printer.IsQueued,
            IsServerUnknown = printer.IsServerUnknown,
            IsTonerLow = printer.IsTonerLow,
            IsWaiting = printer.IsWaiting,
            IsWarmingUp = printer.IsWarmingUp,
            NeedUserIntervention = printer.NeedUserIntervention,
            PagePunt = printer.PagePunt,

            ResolutionCapabilities = printer.GetPrintCapabilities()?.PageResolutionCapability?.Select(pr => new PrinterResolutionCapability
            {
               X = pr.X.GetValueOrDefault(),
               Y = pr.Y.GetValueOrDefault(),
            })?.ToList() ?? Enumerable.Empty<PrinterResolutionCapability>(),

            PageSizes = GetPrinterSettings(printer.Name)?.PaperSizes?.OfType<PaperSize>()?.Select(p => new PrinterPageSize
            {
               Name = p.PaperName,
               Width = p.Width,
               Height = p.Height,
            })?.ToList() ?? Enumerable.Empty<PrinterPageSize>(),
         };
      }

      /// <summary>
      /// A null or empty name selects the default queue. Any lookup error becomes a
      /// PrinterNotFoundFault whose message carries the requested name and the original error text.
      /// </summary>
      private static PrintQueue GetPrinter(string printerName)
      {
         try
         {
            using (var ps = new LocalPrintServer())
            {
               return string.IsNullOrEmpty(printerName) ? ps.DefaultPrintQueue : ps.GetPrintQueue(printerName);
            }
         }
         catch (Exception ex)
         {
            throw new FaultException<PrinterNotFoundFault>(
               new PrinterNotFoundFault {PrinterName = printerName}, $"Printer {printerName} not found: {ex.Message}");
         }
      }

      /// <summary>
      /// Only hard problems count. Busy, printing, processing, queued, paused, waiting, warming up,
      /// initializing, I/O active and low toner leave a job marked successful.
      /// </summary>
      private static bool IsInErrorState(PrinterInfo printer)
      {
         return printer.IsPendingDeletion 
            || printer.HasPaperProblem
            || printer.IsInError
            || printer.IsNotAvailable
            || printer.IsOffline
            || printer.IsOutOfMemory
            || printer.IsOutOfPaper
            || printer.IsDoorOpened 
            || printer.IsOutputBinFull 
            || printer.IsPaperJammed 
            || printer.IsPowerSaveOn 
            || printer.IsServerUnknown 
            || printer.NeedUserIntervention 
            || printer.PagePunt 
            ;
      }

      #endregion

      #region Print

      public PrintingResult Print(PrintingRequest request)
      {
         if (request == null) { throw new ArgumentNullException(nameof(request)); }
         // An empty payload is rejected before the token is checked or a printer is looked up.
         if (string.IsNullOrEmpty(request.PrintData)) { throw new ArgumentNullException(nameof(request.PrintData)); }

         if (!ValidationTokenWrapper.WrapWithFault(() => _tokenFacade.IsValid(AcceptableValidationResults)))
         {
            throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
         }
         // Resolving the printer before dispatch means an unknown name faults with
         // PrinterNotFoundFault for every data type.
         var printer = GetPrinter(request.PrinterName);

         switch (request.DataType)
         {
            case PrintingDataType.Commands:
               return PrintCommands(printer, request.PrintData, request.Resolution, request.PageSize, request.Margin);
            case PrintingDataType.Svg:
               return PrintSvg(printer, request.PrintData, request.Resolution, request.PageSize, request.Margin);
            case PrintingDataType.FlowDocument:
               // WPF document and dialog objects need an STA thread, so the whole flow document
               // path runs on a fresh one and fetches its queue there.
               return RunOnStaThread(() => PrintFlowDocument(GetPrinter(request.PrinterName), request.PrintData, request.Resolution, request.PageSize, request.Margin));
            default:
               throw new NotSupportedException($"{request.DataType} printing is not supported");
         }
      }

      public PrintingResult PrintCommands(PrintQueue printer, string commands, PrinterResolutionCapability resolution, PrinterPageSize pageSize, PrinterPageMargins margin)
      {
         try
         {
            Logger.Debug($"Sending to {printer.Name} commands: {commands}");
            // The string goes to the printer unchanged as a raw job; the status is read only after
            // sending, so Success reflects the queue state right after submission.
            RawPrinterHelper.SendStringToPrinter(printer.Name, commands, "Raw document.");

            var printerInfo = MapPrinter(printer);
            return new PrintingResult {PrinterInfo = printerInfo, Success = !IsInErrorState(printerInfo)};
         }
         catch (Exception ex)
         {
            throw new FaultException<PrintingFailedFault>(
               new PrintingFailedFault {FailureMessage = ex.Message}, $"Printing failed: {ex.Message}");
         }
      }

      // The XAML comes from the caller: only flow content, the brushes, pens and pictures it is drawn with and {x:Null}
      // may be created, else a data provider, a static member or a type from any assembly would run on the server.
      private static void CheckFlowDocumentTypes(string flowDocument)
      {
         // The caller's text is parsed once here node by node, without building any object, so
         // rejected types are found before XamlReader.Load can create them.
         using (var stringReader = new StringReader(flowDocument))
         {
            // DTDs are prohibited and no resolver is set, so the XML cannot pull in external
            // entities.
            using (var xamlReader = new System.Xaml.XamlXmlReader(new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }, XamlReader.GetWpfSchemaContext()))
            {
               while (xamlReader.Read())
               {
                  // Three cases are rejected: any object outside the allowed types, any
                  // x:FactoryMethod member, and any attached member declared outside the three WPF
                  // assemblies. For a member node Type is null, so the exception names the member.
                  if (xamlReader.NodeType == System.Xaml.XamlNodeType.StartObject && !IsFlowDocumentType(xamlReader.Type.UnderlyingType)
                      || xamlReader.NodeType == System.Xaml.XamlNodeType.StartMember && (xamlReader.Member == System.Xaml.XamlLanguage.FactoryMethod
                         || xamlReader.Member.IsAttachable && !IsFlowDocumentAssembly(xamlReader.Member.DeclaringType?.UnderlyingType)))
                  {
                     throw new XamlParseException($"{xamlReader.Type?.Name ?? xamlReader.Member.Name} is not allowed in a flow document.");
                  }
               }
            }
         }
      }

      /// <summary>
      /// Allows NullExtension, content elements from the assembly defining FlowDocument, and
      /// freezables such as brushes and pens from the assembly defining Brush. A type with no CLR
      /// type matches none of these and is rejected.
      /// </summary>
      private static bool IsFlowDocumentType(Type type)
      {
         return type == typeof(NullExtension)
            || typeof(System.Windows.FrameworkContentElement).IsAssignableFrom(type) && type.Assembly == typeof(FlowDocument).Assembly
            || typeof(System.Windows.Freezable).IsAssignableFrom(type) && type.Assembly == typeof(System.Windows.Media.Brush).Assembly;
      }

      /// <summary>
      /// Accepts types from the framework, core and base WPF assemblies; a null declaring type is
      /// rejected.
      /// </summary>
      private static bool IsFlowDocumentAssembly(Type type)
      {
         return type != null && (type.Assembly == typeof(FlowDocument).Assembly || type.Assembly == typeof(System.Windows.Media.Brush).Assembly
            || type.Assembly == typeof(System.Windows.DependencyObject).Assembly);
      }

      /// <summary>
      /// Blocks the calling thread until func finishes on a new STA thread, then returns its value
      /// on the caller's thread.
      /// </summary>
      private static T RunOnStaThread<T>(Func<T> func)
      {
         T result = default(T);
         ExceptionDispatchInfo error = null;
         var thread = new Thread(() =>
         {
            try { result = func(); }
            catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
         });
         thread.SetApartmentState(ApartmentState.STA);
         thread.Start();
         thread.Join();
         // Rethrowing through ExceptionDispatchInfo keeps the original stack trace, so faults
         // thrown inside func reach the WCF caller unchanged.
         error?.Throw();
         return result;
      }

      /// <summary>
      /// Draws the whole SVG once; HasMorePages stays false, so the job has exactly one page.
      /// </summary>
      private void SvgPrinting(SvgDocument svgDoc, PrintPageEventArgs args)
      {
         svgDoc.Draw(args.Graphics);
      }

      private static PrinterSettings GetPrinterSettings(string printerName)
      {
         return new PrinterSettings {PrinterName = printerName};
      }

      /// <summary>
      /// Requested resolution, page size and margins override only this job's default page
      /// settings; a null argument keeps the printer's own value.
      /// </summary>
      public PrintingResult PrintSvg(PrintQueue printer, string svgData, PrinterResolutionCapability resolution, PrinterPageSize pageSize, PrinterPageMargins margin)
      {
         try
         {
            // Logs at most 255 characters; a 1000-character SVG logs only its first 255.
            Logger.Debug($"Sending to {printer.Name} svg: {svgData.Substring(0, Math.Min(255, svgData.Length))} ...");
            var svgDoc = SvgDocument.FromSvg<SvgDocument>(svgData);

            var printSettings = GetPrinterSettings(printer.Name);

            if (resolution != null)
            {
               printSettings.DefaultPageSettings.PrinterResolution.X = resolution.X;
               printSettings.DefaultPageSettings.PrinterResolution.Y = resolution.Y;
            }

            if (pageSize != null)
            {
               // A paper size with the same name, ignoring case, is reused. Otherwise a custom
               // size gets a RawKind one above the printer's largest, but at least 158: largest
               // 200 gives 201, largest 120 gives 158. A printer reporting no sizes makes Max
               // throw, which becomes a PrintingFailedFault.
               printSettings.DefaultPageSettings.PaperSize =
                  printSettings.PaperSizes.OfType<PaperSize>().FirstOrDefault(p => string.Equals(p.PaperName, pageSize.Name, StringComparison.InvariantCultureIgnoreCase))
                  ?? new PaperSize(pageSize.Name, pageSize.Width, pageSize.Height)
                  {
                     RawKind = Math.Max(158, printSettings.PaperSizes.OfType<PaperSize>().Max(p => p.RawKind) + 1),
                  };
            }

            if (margin != null)
            {
               printSettings.DefaultPageSettings.Margins =
                  new Margins(margin.Left, margin.Right, margin.Top, margin.Bottom);
            }

            // OriginAtMargins is set only when margins are given, so drawing then starts at the
            // margin corner instead of the page corner.
            var pd = new PrintDocument
            {
               DocumentName = "Svg document",
               PrinterSettings = printSettings,
               OriginAtMargins = margin != null,
            };

            pd.PrintPage += (sender, args) => SvgPrinting(svgDoc, args);

            // Runs the PrintPage handler before returning, so the status read next follows
            // submission of the page.
            pd.Print();

            var printerInfo = MapPrinter(printer);
            return new PrintingResult {PrinterInfo = printerInfo, Success = !IsInErrorState(printerInfo)};
         }
         catch (Exception ex)
         {
            throw new FaultException<PrintingFailedFault>(
               new PrintingFailedFault { FailureMessage = ex.Message }, $"Printing failed: {ex.Message}");
         }
      }

      /// <summary>
      /// Must run on an STA thread because it creates FlowDocument and PrintDialog; Print reaches
      /// it through RunOnStaThread.
      /// </summary>
      public PrintingResult PrintFlowDocument(PrintQueue printer, string flowDocument, PrinterResolutionCapability resolution, PrinterPageSize pageSize, PrinterPageMargins margin)
      {
         try
         {
            Logger.Debug($"Sending to {printer.Name} svg: {flowDocument.Substring(0, Math.Min(255, flowDocument.Length))} ...");

            FlowDocument doc;
            using (var stringReader = new StringReader(flowDocument))
            {
               using (var xmlReader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
               {
                  // The type check reads its own copy of the string, so the XmlTextReader above is
                  // still unread when Load consumes it.
                  CheckFlowDocumentTypes(flowDocument);
                  doc = (FlowDocument)XamlReader.Load(xmlReader);
               }
            }

            // An unnamed document gets the name Flow document.
            doc.Name = string.IsNullOrEmpty(doc.Name) ? "Flow document" : doc.Name;

            // No dialog is shown; the PrintDialog only carries the queue and its print ticket to
            // PrintDocument.
            var printDialog = new PrintDialog {PrintQueue = printer};

            if (resolution != null)
            {
               printDialog.PrintTicket.PageResolution = new PageResolution(resolution.X, resolution.Y);
            }

            if (pageSize != null)
            {
               // PageMediaSize takes WPF units of 1/96 inch, so the requested width and height are
               // read in that unit here.
               printDialog.PrintTicket.PageMediaSize = new PageMediaSize(pageSize.Width, pageSize.Height);
            }
            // The document's paginator splits the flow content into pages for the chosen media
            // size.
            IDocumentPaginatorSource idpSource = doc;
            printDialog.PrintDocument(idpSource.DocumentPaginator, "Flow document printing.");

            var printerInfo = MapPrinter(printer);
            return new PrintingResult { PrinterInfo = printerInfo, Success = !IsInErrorState(printerInfo) };
         }
         catch (Exception ex)
         {
            throw new FaultException<PrintingFailedFault>(
               new PrintingFailedFault { FailureMessage = ex.Message }, $"Printing failed: {ex.Message}");
         }
      }

      /// <summary>
      /// The returned task carries asyncState as its AsyncState, and the callback receives that
      /// same task as its IAsyncResult once it completes.
      /// </summary>
      public IAsyncResult BeginPrint(PrintingRequest request, AsyncCallback callback, object asyncState)
      {
         var result = new TaskCompletionSource<PrintingResult>(asyncState);
         if (callback != null)
         {
            result.Task.ContinueWith(t => callback.Invoke(t));
         }

         Task
            .Factory
            .StartNew(() => Print(request))
            .ContinueWith(t =>
            {
               // Passing the inner exceptions, not the AggregateException, lets EndPrint rethrow
               // the original WCF fault.
               if (t.IsFaulted) { result.SetException(t.Exception.InnerExceptions); }
               else { result.SetResult(t.Result); }
            });

         return result.Task;
      }

      /// <summary>
      /// Blocks until the task completes and rethrows its first exception directly; a result that
      /// is not a Task&lt;PrintingResult&gt; yields null.
      /// </summary>
      public PrintingResult EndPrint(IAsyncResult result)
      {
         return (result as Task<PrintingResult>)?.GetAwaiter().GetResult();
      }

      #endregion
   }
}
