namespace PRIRONOR.TD.Contracts.Tokens
{
	using System;

	/// <summary>
	/// Данные токена доступа
	/// </summary>
	public interface IValidationTokenData
	{
		/// <summary>
		/// Объект
		/// </summary>
		string Subject { get; }

		/// <summary>
		/// Время выдачи
		/// </summary>
		DateTimeOffset IssuedAtUtc { get; }

		/// <summary>
		/// Время истечения
		/// </summary>
		DateTimeOffset ExpirationTimeUtc { get; }
	}
}
