using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.EventLog
{
	/// <summary>
	/// Описывает сервис ведения журнала работы системы и оборудования
	/// </summary>
	[ServiceContract]
	public interface IEventLogService
	{
		/// <summary>
		/// Записать событие в журнал
		/// </summary>
		/// <param name="request">запрос на запись</param>
		[OperationContract]
		void Log(EventLogRequest request);
	}
}
