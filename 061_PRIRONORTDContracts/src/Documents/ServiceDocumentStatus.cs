namespace PRIRONOR.TD.Contracts.Documents
{
	/// <summary>
	/// Состояния документов сервиса
	/// </summary>
	public enum ServiceDocumentStatus
	{
		/// <summary>
		/// Выполняется
		/// </summary>
		InProgress,

		/// <summary>
		/// Приостановлен
		/// </summary>
		Suspended,

		/// <summary>
		/// Завершен
		/// </summary>
		Finished,

		/// <summary>
		/// Отменен
		/// </summary>
		Cancelled
	}
}
