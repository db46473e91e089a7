/*
 * Forwards printer listing and print requests to a remote printing service over a WCF channel. The
 * synchronous calls are logged, and the Begin/End asynchronous pair is passed straight through.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Printing;

namespace PRIRONOR.TD.Contracts.Clients.Printing.Impl
{
  public class PrintingServiceClient : ClientBase<IPrintingService>, IPrintingService
  {
    /// <summary>
    /// Gets or sets a logger instance.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    public PrintingServiceClient(Binding binding, EndpointAddress remoteAddress)
      : base(binding, remoteAddress)
    {
    }

    public IEnumerable<PrinterInfo> GetPrinters()
    {
      Logger.Debug("Calling IPrintingService.GetPrinters");
      var result = Channel.GetPrinters();
      Logger.Debug($"IPrintingService.GetPrinters called. Result: {result}.");
      return result;
    }

    public PrintingResult Print(PrintingRequest request)
    {
      // The null-conditional reads let a null request still be logged, with an empty printer name
      // and type, and then forwarded to the service.
      Logger.Debug($"Calling IPrintingService.Print with printerName = {request?.PrinterName} and {request?.DataType} type.");
      var result = Channel.Print(request);
      Logger.Debug($"IPrintingService.Print called with printerName = {request?.PrinterName} and {request?.DataType} type.");
      return result;
    }

    /// <summary>
    /// This pair writes no log entries. The IAsyncResult returned here must be handed to EndPrint
    /// to collect the PrintingResult.
    /// </summary>
    public IAsyncResult BeginPrint(PrintingRequest request, AsyncCallback callback, object asyncState)
    {
      return Channel.BeginPrint(request, callback, asyncState);
    }

    public PrintingResult EndPrint(IAsyncResult result)
    {
      return Channel.EndPrint(result);
    }
  }
}
