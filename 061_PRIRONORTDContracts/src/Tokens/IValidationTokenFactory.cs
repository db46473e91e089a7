namespace PRIRONOR.TD.Contracts.Tokens
{
	/// <summary>
	/// Фабрика токенов проверки
	/// </summary>
	public interface IValidationTokenFactory
	{
		/// <summary>
		/// Создать токен проверки
		/// </summary>
		/// <param name="value">значение токена в формате строки</param>
		/// <returns>Токен</returns>
		IValidationToken CreateToken(string value);

		/// <summary>
		/// Создать токен проверки
		/// </summary>
		/// <param name="name">Название</param>
		/// <param name="ns">Пространство имен</param>
		/// <param name="value">значение токена в формате строки</param>
		/// <returns>Токен</returns>
		IValidationToken CreateToken(string value, string name, string ns);
	}
}
