namespace PRIRONOR.TD.Contracts.Tokens
{
	/// <summary>
	/// Поисковик токенов проверки
	/// </summary>
	public interface IValidationTokenSearcher
	{
		/// <summary>
		/// Найти токен доступа
		/// </summary>
		/// <returns>Токен</returns>
		IValidationToken FindToken();
	}
}
