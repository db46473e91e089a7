namespace PRIRONOR.TD.Contracts.Tokens
{
	/// <summary>
	/// Результат проверки токена
	/// </summary>
	public enum TokenValidationResult
	{
		/// <summary>
		/// Допуск отсутствует
		/// </summary>
		Empty = 0,

		/// <summary>
		/// Допуск есть
		/// </summary>
		Valid = 1,

		/// <summary>
		/// У токена доступа будет прекращено действие в данный момент
		/// </summary>
		Expiring = 2,

		/// <summary>
		/// Срок действия токена истек
		/// </summary>
		Expired = 3,

		/// <summary>
		/// Токен не прошел проверку
		/// </summary>
		Invalid = 4,

		/// <summary>
		/// Токен аннулирован
		/// </summary>
		Revoked = 5
	}
}
