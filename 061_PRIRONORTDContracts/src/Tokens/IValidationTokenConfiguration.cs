namespace PRIRONOR.TD.Contracts.Tokens
{
	using System;

	/// <summary>
	/// Конфигурация токенов проверки
	/// </summary>
	public interface IValidationTokenConfiguration
	{
		/// <summary>
		/// Период, на который продлевается токен доступа
		/// </summary>
		TimeSpan TokenExtensionPeriod { get; }

		/// <summary>
		/// Период истечения
		/// </summary>
		TimeSpan TokenExpirationPeriod { get; }

		/// <summary>
		/// Период, который администратор задает для установки статуса "истекает"
		/// </summary>
		TimeSpan TokenExpirationThreshold { get; }
	}
}
