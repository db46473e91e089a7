using System;

namespace PRIRONOR.TD.Contracts.Documents
{
	/// <summary>
	/// Состояния заявки
	/// </summary>
	[Flags]
	public enum ServiceDocumentStatuses
	{
		/// <summary>
		/// Отсутствует выбор
		/// </summary>
		None = 0,

		/// <summary>
		/// В работе
		/// </summary>
		InProgress = 1 << 0,

		/// <summary>
		/// На паузе
		/// </summary>
		Suspended = 1 << 1,

		/// <summary>
		/// Завершена
		/// </summary>
		Finished = 1 << 2,

		/// <summary>
		/// Отменена
		/// </summary>
		Cancelled = 1 << 3,

		/// <summary>
		/// Все заявки
		/// </summary>
		Any = InProgress | Suspended | Finished | Cancelled
	}
}
