using System.ServiceModel;
using System.Threading.Tasks;

using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;

namespace PRIRONOR.TD.Contracts.DirectConnectProxy
{
	/// <summary>
	/// Предоставляет доступ к сервису проксирования DirectConnectService-а для доступа внутри пайп-сервера
	/// </summary>
	[ServiceContract]
	public interface IDirectConnectProxyService
	{
		/// <summary>
		/// Получить информацию о подключенных устройствах
		/// </summary>
		[OperationContract]
		Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync();

		/// <summary>
		/// Получить состояния индикации
		/// </summary>
		[OperationContract]
		Task<IndicationObject> GetIndicationObjectAsync();
	}
}
