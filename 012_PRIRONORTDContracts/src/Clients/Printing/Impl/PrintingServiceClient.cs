/*
 * WCF client for the printing service that forwards each call to the channel. The synchronous
 * calls log Debug lines around the call, while the BeginPrint/EndPrint pair passes straight
 * through.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Printing;

namespace PRIRONOR.TD.Contracts.Clients.Printing.Impl
{
    public class PrintingServiceClient : 
        ClientBase<IPrintingService>, 
        IPrintingService
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public PrintingServiceClient(Binding binding, EndpointAddress remoteAddress) 
            : base(binding, remoteAddress) { }

        public IEnumerable<PrinterInfo> GetPrinters()
        {
            Logger.Debug("Calling IPrintingService.GetPrinters");
            IEnumerable<PrinterInfo> result = Channel.GetPrinters();
            Logger.Debug($"IPrintingService.GetPrinters called. Result: {result}.");
            return result;
        }
        public PrintingResult Print(PrintingRequest request)
        {
            // request is not checked; the ?. operators let a null request log empty values before
            // it is sent as null.
            Logger.Debug($"Calling IPrintingService.Print with printerName = {request?.PrinterName} and {request?.DataType} type.");
            var result = Channel.Print(request);
            Logger.Debug($"IPrintingService.Print called with printerName = {request?.PrinterName} and {request?.DataType} type.");
            return result;
        }

        public IAsyncResult BeginPrint(PrintingRequest request, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginPrint(request, callback, asyncState);
        }

        /// <summary>
        /// Pass the IAsyncResult that BeginPrint returned, typically from inside the callback;
        /// EndPrint then yields the PrintingResult.
        /// </summary>
        public PrintingResult EndPrint(IAsyncResult result)
        {
            return Channel.EndPrint(result);
        }
    }
}
