using System;

namespace PRIRONOR.TD.Contracts.Tokens
{
	/// <summary>
	/// Хранилище гандлов токенов проверки
	/// </summary>
	public interface IValidationTokenStore
	{
		/// <summary>
		/// Выдать токен
		/// </summary>
		/// <param name="subject">Объект</param>
		/// <returns>Токен</returns>
		IValidationToken IssueToken(string subject);
		
		/// <summary>
		/// Узнать время истечения действия токена
		/// </summary>
		/// <param name="token">Токен проверки</param>
		/// <returns>Время действия токена</returns>
		DateTime CheckTokenValidTime(IValidationToken token);

		/// <summary>
		/// Получить данные токена
		/// </summary>
		/// <param name="token">Токен</param>
		/// <returns>Данные токена</returns>
		IValidationTokenData GetTokenData(IValidationToken token);

		/// <summary>
		/// Продлить доступ
		/// </summary>
		/// <param name="token">Токен доступа</param>
		/// <returns>Время действия токена</returns>
		DateTime ExtendToken(IValidationToken token);

		/// <summary>
		/// Отозвать токен
		/// </summary>
		/// <param name="token">Токен</param>
		void RevokeToken(IValidationToken token);

		/// <summary>
		/// Проверить доступ
		/// </summary>
		/// <param name="token">Токен доступа</param>
		/// <returns>Результат проверки</returns>
		TokenValidationResult Validate(IValidationToken token);
	}
}
