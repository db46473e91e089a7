using System.Collections.Generic;

namespace PRIRONOR.TD.Contracts.Tokens
{
	/// <summary>
	/// Интерфейс фасада токенов проверки
	/// </summary>
	public interface IValidationTokenFacade
	{
		/// <summary>
		/// Провести проверку объекта
		/// </summary>
		/// <param name="subject">Объект</param>
		/// <param name="tokenData">Данные токена</param>
		/// <returns>Результат проверки</returns>
		TokenValidationResult Validate(string subject, string tokenData);

		/// <summary>
		/// Провести проверку объекта
		/// </summary>
		/// <param name="subject">Объект</param>
		/// <returns>Результат проверки</returns>
		TokenValidationResult Validate(string subject);

		/// <summary>
		/// Провести проверку
		/// </summary>
		/// <returns>Резульат проверки</returns>
		TokenValidationResult Validate();

		/// <summary>
		/// Получить признак положительного результата проверки
		/// </summary>
		/// <param name="acceptableResults">Множество допустимых результатов проверки</param>
		/// <returns>Признак принятия результата проверки как положительного</returns>
		bool IsValid(IEnumerable<TokenValidationResult> acceptableResults);
	}
}
