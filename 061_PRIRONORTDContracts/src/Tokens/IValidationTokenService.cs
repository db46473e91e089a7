using System;
using System.ServiceModel;

using PRIRONOR.TD.Contracts.Tokens.Faults;

namespace PRIRONOR.TD.Contracts.Tokens
{
	/// <summary>
	/// Интерфейс сервиса проверки токенов
	/// </summary>
	[ServiceContract]
	public interface IValidationTokenService
	{
		/// <summary>
		/// Узнать время действия токена в формате строки
		/// </summary>
		/// <param name="token">Токен</param>
		/// <returns>Дата истечения срока действия токена в формате строки</returns>
		[OperationContract]
		[FaultContract(typeof(InvalidTokenFault))]
		[FaultContract(typeof(DuplicateValidationTokenFoundFault))]
		[FaultContract(typeof(ValidationTokenNotFoundFault))]
		DateTime CheckTokenValidTime(string token);
		
		/// <summary>
		/// Продлить достпуп
		/// </summary>
		/// <param name="token">Токен доступа</param>
		/// <returns>Дата истечения срока действия токена в формате строки</returns>
		[OperationContract]
		[FaultContract(typeof(InvalidTokenFault))]
		[FaultContract(typeof(DuplicateValidationTokenFoundFault))]
		[FaultContract(typeof(ValidationTokenNotFoundFault))]
		DateTime ExtendToken(string token);

		/// <summary>
		/// Отозвать токен
		/// </summary>
		/// <param name="token">Токен</param>
		[OperationContract]
		[FaultContract(typeof(InvalidTokenFault))]
		[FaultContract(typeof(DuplicateValidationTokenFoundFault))]
		[FaultContract(typeof(ValidationTokenNotFoundFault))]
		void RevokeToken(string token);

		/// <summary>
		/// Проверить доступ
		/// </summary>
		/// <param name="token">Токен доступа</param>
		/// <returns>Результат проверки</returns>
		[OperationContract]
		[FaultContract(typeof(InvalidTokenFault))]
		[FaultContract(typeof(DuplicateValidationTokenFoundFault))]
		[FaultContract(typeof(ValidationTokenNotFoundFault))]
		TokenValidationResult Validate(string token);
	}
}
