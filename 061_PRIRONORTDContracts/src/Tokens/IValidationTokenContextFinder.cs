namespace PRIRONOR.TD.Contracts.Tokens
{
	using System.Collections;
	using System.ServiceModel;

	/// <summary>
	/// Поисковик списка токенов доступа
	/// </summary>
	public interface IValidationTokenContextFinder
	{
		/// <summary>
		/// Выполнить поиск токенов доступа
		/// </summary>
		/// <returns>Перечень токенов</returns>
		IEnumerable FindTokenContext();
	}
}
