namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
	/// <summary>
	/// Фабрика алгоритмов токенов проверки
	/// </summary>
	public interface IValidationTokenAlgorithmFactory
	{
		/// <summary>
		/// Создать алгоритм
		/// </summary>
		/// <param name="name">Имя алгоритма</param>
		/// <returns>Созданный алгоритм</returns>
		IValidationTokenAlgorithm CreateAlgorithm(string name);

		/// <summary>
		/// Создать алгоритм на основе SHA1
		/// </summary>
		/// <returns>Экземпляр алгоритма</returns>
		IValidationTokenAlgorithm CreateSHA1();

		/// <summary>
		/// Создать алгоритм на основе SHA256
		/// </summary>
		/// <returns>Экземпляр алгоритма</returns>
		IValidationTokenAlgorithm CreateSHA256();
	}
}
