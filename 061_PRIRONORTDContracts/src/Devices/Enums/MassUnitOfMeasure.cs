namespace PRIRONOR.TD.Contracts.Devices.Enums
{
	/// <summary>
	/// Описывает единицу измерения массы
	/// </summary>
	public enum MassUnitOfMeasure
	{
		/// <summary>
		/// Грамм
		/// </summary>
		Gram,

		/// <summary>
		/// Килограмм
		/// </summary>
		Kilogram,

		/// <summary>
		/// Фунт
		/// </summary>
		Pound,

		/// <summary>
		/// Микрограмм
		/// </summary>
		Microgram,

		/// <summary>
		/// Унция
		/// </summary>
		Ounce,

		/// <summary>
		/// Карат
		/// </summary>
		Carat,

		/// <summary>
		/// Миллиграмм
		/// </summary>
		Milligram,

		/// <summary>
		/// Тонна
		/// </summary>
		Ton
	}
}
