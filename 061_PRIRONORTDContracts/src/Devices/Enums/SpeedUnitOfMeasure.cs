namespace PRIRONOR.TD.Contracts.Devices.Enums
{
	/// <summary>
	/// Перечень единиц измерения скорости
	/// </summary>
	public enum SpeedUnitOfMeasure
	{
		/// <summary>
		/// Единица измерения "Метр в секунду"
		/// </summary>
		MeterPerSecond,

		/// <summary>
		/// Единица измерения "Метр в минуту"
		/// </summary>
		MeterPerMinute,

		/// <summary>
		/// Единица измерения "Фут в секунду"
		/// </summary>
		FeetPerSecond,

		/// <summary>
		/// Единица измерения "Фут в минуту"
		/// </summary>
		FeetPerMinute,
	}
}
