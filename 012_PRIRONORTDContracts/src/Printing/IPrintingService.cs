/*
 * WCF printing contract that lists printers and prints a request, in both synchronous form and
 * Begin/End asynchronous form.
 */
using System.Collections.Generic;
using System.ServiceModel;
using PRIRONOR.TD.Contracts.Printing.Faults;

namespace PRIRONOR.TD.Contracts.Printing
{
    /// <summary>
    ///     Describes printing service.
    /// </summary>
    [ServiceContract]
    public interface IPrintingService
    {
        [OperationContract]
        IEnumerable<PrinterInfo> GetPrinters();

        /// <summary>
        /// Explicit SOAP action names, so that Print and BeginPrint map to the same wire operation.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IPrintingService/Print",
            ReplyAction = "http://tempuri.org/IPrintingService/PrintResponse")]
        [FaultContract(typeof(PrinterNotFoundFault))]
        [FaultContract(typeof(PrintingFailedFault))]
        PrintingResult Print(PrintingRequest request);

        /// <summary>
        /// Because it shares Print's Action and ReplyAction, this is the asynchronous form of one
        /// operation; EndPrint, which has no attribute, completes the pair by WCF's AsyncPattern
        /// convention.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IPrintingService/Print",
            ReplyAction = "http://tempuri.org/IPrintingService/PrintResponse")]
        System.IAsyncResult BeginPrint(PrintingRequest request, System.AsyncCallback callback,
            object asyncState);

        PrintingResult EndPrint(System.IAsyncResult result);
    }
}
