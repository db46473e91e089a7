using System.Collections.Generic;
using System.ServiceModel;

using PRIRONOR.TD.Contracts.Printing.Faults;

namespace PRIRONOR.TD.Contracts.Printing
{
	/// <summary>
	/// Описывает функции печатающих устройств
	/// </summary>
	[ServiceContract]
	public interface IPrintingService
	{
		/// <summary>
		/// Перечисление доступных принтеров
		/// </summary>
		/// <returns>Список с информацией о доступных принтерах</returns>
		[OperationContract]
		IEnumerable<PrinterInfo> GetPrinters();

		/// <summary>
		/// Печать документа
		/// </summary>
		/// <param name="request">Параметры запроса на печать</param>
		/// <returns>Результат печати</returns>
		[OperationContract(Action = "http://tempuri.org/IPrintingService/Print",
			ReplyAction = "http://tempuri.org/IPrintingService/PrintResponse")]
		[FaultContract(typeof(PrinterNotFoundFault))]
		[FaultContract(typeof(PrintingFailedFault))]
		PrintingResult Print(PrintingRequest request);

		/// <summary>
		/// Печать документа
		/// </summary>
		/// <param name="request">Параметры запроса на печать</param>
		/// <returns>Асинхронный результат печати</returns>
		[OperationContract(Action = "http://tempuri.org/IPrintingService/Print",
			ReplyAction = "http://tempuri.org/IPrintingService/PrintResponse", AsyncPattern = true)]
		System.IAsyncResult BeginPrint(PrintingRequest request,
			System.AsyncCallback callback, object asyncState);

		/// <summary>
		/// Печать документа
		/// </summary>
		/// <param name="result">Асинхронный результат печати</param>
		/// <returns>Результат печати</returns>
		PrintingResult EndPrint(System.IAsyncResult result);
	}
}
