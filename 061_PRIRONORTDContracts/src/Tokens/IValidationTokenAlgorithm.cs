namespace PRIRONOR.TD.Contracts.Tokens
{
	/// <summary>
	/// Алгоритм расчета значения токена валидации по его значению
	/// </summary>
	public interface IValidationTokenAlgorithm
	{
		/// <summary>
		/// Рассчитать значение токена
		/// </summary>
		/// <param name="subject">Объект</param>
		/// <returns>Значение в формате строки</returns>
		string Compute(string subject);
	}
}
